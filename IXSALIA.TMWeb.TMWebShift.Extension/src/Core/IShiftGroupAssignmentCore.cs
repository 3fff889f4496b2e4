/*
 * Declares the operations on shift group assignments. They read assignments per staff member and
 * shift schedule, create, overwrite or delete single assignments, assign a group for one date, and
 * return the first assignment date of groups as a dictionary from long key to Date. The interface
 * is also observable and publishes batches of ShiftGroupAssignmentChangedEvent as an IEnumerable.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment;
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core
{
	public interface IShiftGroupAssignmentCore : ITMWebObservable<IEnumerable<ShiftGroupAssignmentChangedEvent>>
	{
		Task<IEnumerable<GetShiftGroupAssignmentDto>> GetAllForShiftScheduleAndStaffAsync(long shiftScheduleId, long staffId, CancellationToken cancellationToken = default);

		Task<GetShiftGroupAssignmentDto> GetSingleAsync(long id, CancellationToken cancellationToken = default);

		Task<GetShiftGroupAssignmentDto> CreateAsync(CreateShiftGroupAssignmentDto createDto, CancellationToken cancellationToken = default);

		Task<GetShiftGroupAssignmentDto> CreateOrOverwriteAsync(CreateShiftGroupAssignmentDto createDto, CancellationToken cancellationToken = default);

		Task<GetShiftGroupAssignmentDto> DeleteSingleAsync(long id, CancellationToken cancellationToken = default);

		Task<ShiftGroupAssignmentsForStaffAndShiftSchedule> GetShiftGroupAssignmentsForStaffAndShiftScheduleAsync(long staffId, long shiftScheduleId, CancellationToken cancellationToken = default);

		/// <summary>
		/// The batch overload needs an explicit IDateFrame of working days. The all-staff variant
		/// below makes workingDays optional with a null default.
		/// </summary>
		Task<IEnumerable<ShiftGroupAssignmentsForStaffAndShiftSchedule>> GetShiftGroupAssignmentsForStaffAndShiftScheduleAsync(IEnumerable<long> staffIds, IEnumerable<long> shiftScheduleIds, IDateFrame workingDays, CancellationToken cancellationToken = default);

		Task<IEnumerable<ShiftGroupAssignmentsForStaffAndShiftSchedule>> GetShiftGroupAssignmentsForAllStaffAndSingleShiftScheduleAsync(long shiftScheduleId, IDateFrame workingDays = null, CancellationToken cancellationToken = default);

		/// <summary>
		/// The shift group id is nullable here, and isOverwriting has no default, so every caller
		/// must decide explicitly whether an existing assignment on that date may be replaced.
		/// </summary>
		Task AssignForSingleDateAsync(long staffId, long shiftScheduleId, long? shiftGroupId, Date date, bool isOverwriting, CancellationToken cancellationToken = default);

		/// <summary>
		/// The single-group and multi-group overloads return the same dictionary shape, so a caller
		/// holding several group ids can make one call instead of merging per-group results.
		/// </summary>
		Task<IDictionary<long, Date>> GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(long shiftScheduleId, long shiftGroupId, CancellationToken cancellationToken = default);

		Task<IDictionary<long, Date>> GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(long shiftScheduleId, IEnumerable<long> shiftGroupIds, CancellationToken cancellationToken = default);
	}
}
