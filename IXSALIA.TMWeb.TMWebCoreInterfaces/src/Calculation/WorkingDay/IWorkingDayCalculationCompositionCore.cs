/*
 * Declares asynchronous methods that return evaluated working days. The overloads vary along two
 * axes: one staff id or a sequence of staff ids, and a single Date, an IDateFrame of days, one
 * CalculationMonthDto or a CalculationMonthRangeDto. Every method ends with the same three
 * optional parameters, in the same order: settings that default to null, a validation flag for
 * working day definitions that defaults to false, and a token that defaults to
 * CancellationToken.None. Two variants return the WorkingDayCalculationBaseDto sequence as a
 * second named tuple element next to the results. One variant, for a month range, returns
 * MonthDefinitionDto items in that position instead.
 */
using System.Collections.Generic;

using System.Threading;
using System.Threading.Tasks;

using Itenso.TimePeriod;
using ItensoTimePeriodLibraryUtils = IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;

using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay
{
    /// <summary>
    /// Service for the composition of working day calculation.
    /// </summary>
    public interface IWorkingDayCalculationCompositionCore
    {
        /// <summary>
        /// This is the only overload that returns a single EvaluatedWorkingDayDto instead of a
        /// sequence, because it covers one staff member on one Date. Because overallSettings
        /// defaults to null, implementations must accept a call without settings.
        /// </summary>
        Task<EvaluatedWorkingDayDto> GetEvaluatedWorkingDaysAsync(long staffId,
            Date workingDay,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null,
            bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Works like the single-day form but over an IDateFrame, so the result is a sequence of
        /// evaluated days.
        /// </summary>
        Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysAsync(long staffId,
            ItensoTimePeriodLibraryUtils.DateInterval.IDateFrame workingDays,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null,
            bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Returns a named tuple, so callers can deconstruct it as (evaluatedWorkingDays,
        /// workingDayCalculationBases) to get the calculation inputs next to the results.
        /// </summary>
        Task<(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays, IEnumerable<WorkingDayCalculationBaseDto> workingDayCalculationBases)> GetEvaluatedWorkingDaysWithCalculationBasesAsync(long staffId,
            ItensoTimePeriodLibraryUtils.DateInterval.IDateFrame workingDays,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null,
            bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Month variant for one staff member, chosen by passing a CalculationMonthDto.
        /// </summary>
        Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysAsync(long staffId,
            CalculationMonthDto calculationMonth,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null,
            bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Covers several calculation months for one staff member through a
        /// CalculationMonthRangeDto.
        /// </summary>
        Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysAsync(long staffId,
            CalculationMonthRangeDto calculationMonths,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null,
            bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Multi-staff counterpart of the single-Date overload, but it returns a sequence instead
        /// of one evaluated day.
        /// </summary>
        Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysAsync(IEnumerable<long> staffIds,
            Date workingDay,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null,
            bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Multi-staff version over an IDateFrame.
        /// </summary>
        Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysAsync(IEnumerable<long> staffIds,
            ItensoTimePeriodLibraryUtils.DateInterval.IDateFrame workingDays,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null,
            bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Multi-staff form of the tuple-returning variant, with the same tuple element names as
        /// the single-staff overload.
        /// </summary>
        Task<(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays, IEnumerable<WorkingDayCalculationBaseDto> workingDayCalculationBases)> GetEvaluatedWorkingDaysWithCalculationBasesAsync(IEnumerable<long> staffIds,
            ItensoTimePeriodLibraryUtils.DateInterval.IDateFrame workingDays,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null,
            bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Multi-staff month variant.
        /// </summary>
        Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysAsync(IEnumerable<long> staffIds,
            CalculationMonthDto calculationMonth,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null,
            bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Multi-staff month-range variant.
        /// </summary>
        Task<IEnumerable<EvaluatedWorkingDayDto>> GetEvaluatedWorkingDaysAsync(IEnumerable<long> staffIds,
            CalculationMonthRangeDto calculationMonths,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null,
            bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Exists only for several staff ids and a month range, and its second tuple element holds
        /// MonthDefinitionDto items instead of calculation bases.
        /// </summary>
        Task<(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays, IEnumerable<MonthDefinitionDto> monthDefinitions)> GetEvaluatedWorkingDaysWithMonthDefinitionsAsync(IEnumerable<long> staffIds,
            CalculationMonthRangeDto calculationMonths,
            OverallWorkingDayCalculationCompositionSettingsDto overallSettings = null,
            bool isValidatingWorkingDayDefinitions = false,
            CancellationToken cancellationToken = default(CancellationToken));
    }
}
