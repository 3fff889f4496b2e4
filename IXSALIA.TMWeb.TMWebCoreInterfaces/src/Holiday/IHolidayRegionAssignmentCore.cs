/*
 * Declares the contract for assigning holiday regions to staff. It lists, reads, creates and
 * deletes single assignments, and resolves assigned regions for many staff over a date frame. It
 * also maps region ids to a dictionary of long keys and Date values. Observers receive batches of
 * assignment change events.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Holiday.Region.Assignment;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Holiday
{
    public interface IHolidayRegionAssignmentCore : ITMWebObservable<IEnumerable<HolidayRegionAssignmentToStaffChangedEvent>>
    {
        Task<IEnumerable<HolidayRegionAssignmentToStaffDto>> GetAllAssignmentsForStaffAsync(long staffId, CancellationToken cancellationToken = default);
        Task<HolidayRegionAssignmentToStaffDto> GetAssignmentAsync(long assignmentId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Creation takes a separate create DTO and returns the full assignment DTO, while deletion
        /// needs only the assignment id.
        /// </summary>
        Task<HolidayRegionAssignmentToStaffDto> CreateAssignmentAsync(CreateHolidayRegionAssignmentToStaffDto createDto, CancellationToken cancellationToken = default);
        Task<HolidayRegionAssignmentToStaffDto> DeleteAssignmentAsync(long assignmentId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes many staff ids and one IDateFrame together, so a single call covers a whole set of
        /// staff.
        /// </summary>
        Task<IEnumerable<AssignedHolidayRegionsOfStaffDto>> GetAssignedHolidayRegionsAsync(IEnumerable<long> staffIds, IDateFrame workingDays, CancellationToken cancellationToken = default);

        Task<IDictionary<long, Date>> GetAssignedStaffAsync(IEnumerable<long> holidayRegionIds, CancellationToken cancellationToken = default);
    }
}
