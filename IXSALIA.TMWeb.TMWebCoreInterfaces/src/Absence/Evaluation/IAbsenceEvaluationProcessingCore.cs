/*
 * Declares asynchronous absence evaluation at month, year and organizer level. Most queries come
 * in pairs that differ only in scope: one member takes an optional staff id and the other a
 * required staff group id. List results are either per month with credited hours or summed up per
 * staff. A month view and a year view for one staff member complete the queries. Organizer
 * generation is offered for all staff, for a single staff member or for the staff of a staff
 * group.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Absence.Evaluation
{
	public interface IAbsenceEvaluationProcessingCore
	{
		/// <summary>
		/// staffId defaults to null. By default no allocated-time statistics are generated and
		/// informative absences are considered. All four list queries below share these same
		/// defaults.
		/// </summary>
		Task<IList<EvaluatedAbsencesInMonthWithCreditedHoursDto>> GetEvaluatedAbsencesWithCreditedHoursAsync(CalculationMonthRangeDto months, long? staffId = null, bool isGeneratingAllocatedTimeStatistics = false, bool isConsideringInformativeAbsences = true, CancellationToken cancellationToken = default(CancellationToken));

		Task<IList<EvaluatedAbsencesInMonthWithCreditedHoursDto>> GetEvaluatedAbsencesWithCreditedHoursForStaffOfStaffGroupAsync(CalculationMonthRangeDto months, long staffGroupId, bool isGeneratingAllocatedTimeStatistics = false, bool isConsideringInformativeAbsences = true, CancellationToken cancellationToken = default(CancellationToken));

		Task<IList<EvaluatedAbsencesInMonthWithCreditedHoursPerStaffDto>> GetEvaluatedAbsencesWithCreditedHoursSummedUpPerStaffAsync(CalculationMonthRangeDto months, long? staffId = null, bool isGeneratingAllocatedTimeStatistics = false, bool isConsideringInformativeAbsences = true, CancellationToken cancellationToken = default(CancellationToken));
		Task<IList<EvaluatedAbsencesInMonthWithCreditedHoursPerStaffDto>> GetEvaluatedAbsencesWithCreditedHoursSummedUpPerStaffOfStaffGroupAsync(CalculationMonthRangeDto months, long staffGroupId, bool isGeneratingAllocatedTimeStatistics = false, bool isConsideringInformativeAbsences = true, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Evaluates a single staff member for one CalculationMonthDto, unlike the list queries,
		/// which take a month range.
		/// </summary>
		Task<AbsenceEvaluationOfMonthForStaff> GetAbsenceEvaluationOfMonthForStaffAsync(long staffId, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// The year is given as a plain int together with a MonthType, not as a
		/// CalculationMonthRangeDto.
		/// </summary>
		Task<AbsenceEvaluationOfYearForStaff> GetAbsenceEvaluationOfYearForStaffAsync(long staffId, int year, MonthType monthType, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// The three organizer methods take the same settings DTO and differ only in the staff
		/// scope argument.
		/// </summary>
		Task<AbsenceOrganizerDto> GenerateAbsenceOrganizerForAllStaffAsync(AbsenceOrganizerSettingsDto settings, CancellationToken cancellationToken = default(CancellationToken));

		Task<AbsenceOrganizerDto> GenerateAbsenceOrganizerForSingleStaffAsync(AbsenceOrganizerSettingsDto settings, long staffId, CancellationToken cancellationToken = default(CancellationToken));

		Task<AbsenceOrganizerDto> GenerateAbsenceOrganizerForStaffOfStaffGroupAsync(AbsenceOrganizerSettingsDto settings, long staffGroupId, CancellationToken cancellationToken = default(CancellationToken));
	}
}
