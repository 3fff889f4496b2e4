/*
 * Declares staff absence management. It covers reads by id, by month, by date and by date range,
 * and editability and removability checks with reasons. It also covers creation, editing,
 * deletion, removal over a day range and replacement. The interface inherits ITMWebObservable
 * typed over lists of StaffAbsenceChangedEvent, and its dates use the Date type from
 * Itenso.TimePeriod.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Absence
{
	public interface IStaffAbsenceCore : ITMWebObservable<IList<StaffAbsenceChangedEvent>>
	{
		Task<StaffAbsenceDto> GetAbsenceAsync(long id, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// staffId is optional and defaults to null, as it is for the date read and the first range
		/// read.
		/// </summary>
		Task<IEnumerable<StaffAbsenceDto>> GetAbsencesInMonthAsync(CalculationMonthDto calculationMonth, long? staffId = null, CancellationToken cancellationToken = default(CancellationToken));

		Task<IEnumerable<StaffAbsenceDto>> GetAbsencesAtDateAsync(Date date, long? staffId = null, CancellationToken cancellationToken = default(CancellationToken));

		Task<IEnumerable<StaffAbsenceDto>> GetAbsencesBetweenDatesAsync(Date from, Date to, long? staffId = null, CancellationToken cancellationToken = default(CancellationToken));
		/// <summary>
		/// This overload replaces the single optional staff id with a sequence of staff ids and has
		/// no default for it.
		/// </summary>
		Task<IEnumerable<StaffAbsenceDto>> GetAbsencesBetweenDatesAsync(Date from, Date to, IEnumerable<long> staffIds, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Both checks return an ObjectManipulabilityDto with reasons and are looked up by the id
		/// of the staff absence.
		/// </summary>
		Task<ObjectManipulabilityDto> GetStaffAbsenceEditabilityWithReasonsAsync(long staffAbsenceId, CancellationToken cancellationToken = default(CancellationToken));
		Task<ObjectManipulabilityDto> GetStaffAbsenceRemovabilityWithReasonsAsync(long staffAbsenceId, CancellationToken cancellationToken = default(CancellationToken));

		Task<StaffAbsenceDto> CreateAbsenceAsync(StaffAbsenceDto absenceToCreate, CancellationToken cancellationToken = default(CancellationToken));
		/// <summary>
		/// Create and edit each have a variant whose name adds the removal of existing absences.
		/// Each variant takes and returns the same DTO type as the plain call.
		/// </summary>
		Task<StaffAbsenceDto> CreateAbsenceAndRemoveExistentAbsencesAsync(StaffAbsenceDto absenceToCreate, CancellationToken cancellationToken = default(CancellationToken));
		/// <summary>
		/// Also takes a StaffAbsenceDto. The only difference from CreateAbsenceAsync visible in the
		/// signature is its name.
		/// </summary>
		Task<StaffAbsenceDto> CreateAbsenceWithDefaultValuesAsync(StaffAbsenceDto absenceOfStaff, CancellationToken cancellationToken = default(CancellationToken));

		Task<StaffAbsenceDto> DeleteAbsenceAsync(long id, CancellationToken cancellationToken = default(CancellationToken));

		Task<StaffAbsenceDto> EditAbsenceAsync(StaffAbsenceDto absenceWithEditedValues, CancellationToken cancellationToken = default(CancellationToken));
		Task<StaffAbsenceDto> EditAbsenceAndRemoveExistentAbsencesAsync(StaffAbsenceDto absenceWithEditedValues, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Takes the id of an existing absence and the first and last day of removal as Date
		/// values. Unlike DeleteAbsenceAsync, it returns no DTO.
		/// </summary>
		Task RemoveAbsenceAsync(long existentAbsenceId, Date firstDayOfRemoval, Date lastDayOfRemoval, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Takes an existing absence id and a full new StaffAbsenceDto, and returns only a Task.
		/// </summary>
		Task ReplaceAbsenceWithNewAbsenceAsync(long existentAbsenceId, StaffAbsenceDto newAbsence, CancellationToken cancellationToken = default(CancellationToken));

	}
}
