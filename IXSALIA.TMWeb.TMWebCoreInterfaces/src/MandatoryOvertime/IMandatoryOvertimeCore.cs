/*
 * Declares the contract for maintaining mandatory overtime entries. It covers creating, reading,
 * editing and deleting entries, and asking per entry id whether an entry may be edited or removed.
 * Reads come in three scopes: all staff, one staff member, or the staff of a staff group. Each
 * scope has two overloads, taking either an IDateFrame of working days or a CalculationMonthDto.
 * Implementers are also an ITMWebObservable of IEnumerable<MandatoryOvertimeChangedEvent>, so each
 * notification delivers a batch of change events rather than a single event.
 */
using Itenso.TimePeriod;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;

using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;

using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.MandatoryOvertime
{
	public interface IMandatoryOvertimeCore : ITMWebObservable<IEnumerable<MandatoryOvertimeChangedEvent>>
	{
		/// <summary>
		/// Input is a separate CreateMandatoryOvertimeDto, but the result is a
		/// MandatoryOvertimeDto, the same shape the read, edit and delete methods return.
		/// </summary>
		Task<MandatoryOvertimeDto> CreateMandatoryOvertimeAsync(
			CreateMandatoryOvertimeDto mandatoryOvertimeToCreate,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<MandatoryOvertimeDto> GetMandatoryOvertimeAsync(
			long mandatoryOvertimeId,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesForAllStaffAsync(
			IDateFrame workingDays,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesForAllStaffAsync(
			CalculationMonthDto calculationMonth,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesForSingleStaffAsync(
			long staffId,
			IDateFrame workingDays,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesForSingleStaffAsync(
			long staffId,
			CalculationMonthDto calculationMonth,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesForStaffOfStaffGroupAsync(
			long staffGroupId,
			IDateFrame workingDays,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesForStaffOfStaffGroupAsync(
			long staffGroupId,
			CalculationMonthDto calculationMonth,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<MandatoryOvertimeDto> EditMandatoryOvertimeAsync(
			EditMandatoryOvertimeDto mandatoryOvertimeToEdit,
			CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Delete answers with a MandatoryOvertimeDto rather than no value, like create and edit.
		/// </summary>
		Task<MandatoryOvertimeDto> DeleteMandatoryOvertimeAsync(
			long mandatoryOvertimeId,
			CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Editability and removability are asked separately, each answered as an
		/// ObjectManipulabilityDto for one entry id.
		/// </summary>
		Task<ObjectManipulabilityDto> GetMandatoryOvertimeEditabilityWithReasonsAsync(
			long mandatoryOvertimeId,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<ObjectManipulabilityDto> GetMandatoryOvertimeRemovabilityWithReasonsAsync(
			long mandatoryOvertimeId,
			CancellationToken cancellationToken = default(CancellationToken));
	}
}
