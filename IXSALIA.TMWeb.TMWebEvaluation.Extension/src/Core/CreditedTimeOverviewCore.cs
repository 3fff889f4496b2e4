/*
 * Builds one credited-time overview per staff member by combining evaluated working days, stored
 * and automatic time account corrections, and staff records. The public entry points work out a
 * set of staff ids (all staff, one staff member, or the members of a staff group) and pass them to
 * one of two private workers. The month worker first gets each staff member's month definitions,
 * builds a date frame covering all of them, and later narrows every list to each staff member's
 * own month span. The day worker uses the given date frame as it is. Both workers load evaluated
 * days, staff and corrections once for all ids, then loop over the ids to fill each
 * CreditedTimeOverviewDto and feed it the matching evaluated days through
 * ImportEvaluatedWorkingDay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model;
using IXSALIA.TMWeb.TMWebException.Common;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday.Premium;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Premium;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core;

public class CreditedTimeOverviewCore : ICreditedTimeOverviewCore
{
    private readonly IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore;
    private readonly IContractAnalysisCore contractAnalysisCore;
    private readonly IStaffCore staffCore;
    private readonly ITimeAccountCorrectionCore timeAccountCorrectionCore;

    // Lazy Constructor Injection because of a circular the dependency
    private readonly Lazy<IStaffGroupCoreBase> lazyStaffGroupCoreBase;
    /// <summary>
    /// Resolved on first access and then cached by Lazy, so only the two staff-group entry points
    /// ever force the group service to be created.
    /// </summary>
    private IStaffGroupCoreBase StaffGroupCoreBase => lazyStaffGroupCoreBase.Value;

    /// <summary>
    /// Only stores the services and performs no null checks, so a missing dependency shows up only
    /// when a method uses it.
    /// </summary>
    public CreditedTimeOverviewCore(
        IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore,
        IContractAnalysisCore contractAnalysisCore,
        IStaffCore staffCore,
        ITimeAccountCorrectionCore timeAccountCorrectionCore,
        Lazy<IStaffGroupCoreBase> lazyStaffGroupCoreBase)
    {
        this.workingDayCalculationCompositionCore = workingDayCalculationCompositionCore;
        this.contractAnalysisCore = contractAnalysisCore;
        this.staffCore = staffCore;
        this.timeAccountCorrectionCore = timeAccountCorrectionCore;

        this.lazyStaffGroupCoreBase = lazyStaffGroupCoreBase;
    }

    public async Task<IEnumerable<CreditedTimeOverviewDto>> GenerateCreditedTimeOverviewForAllStaffAndMonthsAsync(CalculationMonthRangeDto months, CancellationToken cancellationToken = default)
    {
        // The day-based all-staff variant uses the same id query with the same argument, so both
        // variants report on the same set of staff.
        IList<long> allStaffIds = await staffCore.GetIdsOfStaffAsync(true, cancellationToken);

        return await GenerateCreditedTimeOverviewForSeveralStaffAndMonthsAsync(months, allStaffIds, cancellationToken);
    }

    public async Task<IEnumerable<CreditedTimeOverviewDto>> GenerateCreditedTimeOverviewForSingleStaffAndMonthsAsync(CalculationMonthRangeDto months, long staffId, CancellationToken cancellationToken = default)
    {
        // Wraps the single id in a one-element sequence. An id with no staff record or no month
        // definitions later fails at the per-staff lookups in the worker.
        return await GenerateCreditedTimeOverviewForSeveralStaffAndMonthsAsync(months, staffId.ToEnumerable(), cancellationToken);
    }

    public async Task<IEnumerable<CreditedTimeOverviewDto>> GenerateCreditedTimeOverviewForStaffOfStaffGroupAndMonthsAsync(CalculationMonthRangeDto months, long staffGroupId, CancellationToken cancellationToken = default)
    {
        // Group membership is read as of the current date, not the requested months, so today's
        // assignment decides who appears even for past months.
        IEnumerable<long> actualStaffIdsOfStaffGroup = await StaffGroupCoreBase
            .GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, DateTime.Now.ToItensoDate(), true, cancellationToken);

        return await GenerateCreditedTimeOverviewForSeveralStaffAndMonthsAsync(months, actualStaffIdsOfStaffGroup, cancellationToken);
    }

    private async Task<IEnumerable<CreditedTimeOverviewDto>> GenerateCreditedTimeOverviewForSeveralStaffAndMonthsAsync(CalculationMonthRangeDto months, IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
    {
        // Rejects a null range or a null id sequence before any service is called.
        CheckUtils.EnsureNotNull(months, staffIds);

        // With no staff there is nothing to report on, so this returns early. The range limit is
        // not checked and no service is queried.
        if (staffIds.Empty())
        {
            return new List<CreditedTimeOverviewDto>();
        }

        // Runs only after the empty-staff shortcut, so an oversized range is accepted silently
        // when the id list is empty.
        CheckCalculationMonthRangeForGenerationOfCreditedTimeOverview(months);

        // Returns a map from staff id to that staff member's month definitions, keyed by
        // calculation month. Different staff can have differently bounded months for the same
        // calculation month.
        IDictionary<long, IDictionary<CalculationMonthDto, MonthDefinitionDto>> monthDefinitionsForStaff = await contractAnalysisCore
            .GetMonthDefinitionsAsDictionaryAsync(months, staffIds, cancellationToken);

        // Flattens every staff member's definitions so that one frame can cover everyone. ToList
        // avoids running the query twice for Min and Max.
        IEnumerable<MonthDefinitionDto> relevantMonthDefinitions = monthDefinitionsForStaff
            .SelectMany(
                x => x.Value.Values)
            .ToList();

        // Takes the earliest first day and the latest last day across all staff. For example, if
        // one person's month starts on the 1st and another's on the 16th of the previous month,
        // the frame starts on the 16th.
        IDateFrame relevantWorkingDays = new DateFrame(
            relevantMonthDefinitions
                .Min(x => x.FirstDayOfMonth),
            relevantMonthDefinitions
                .Max(x => x.LastDayOfMonth));

        // getEvaluatedWorkingDaysAsync returns for all staff the EvaluatedWorkingDayDto from the active contract
        IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays = await workingDayCalculationCompositionCore
            .GetEvaluatedWorkingDaysAsync(staffIds, relevantWorkingDays, overallSettings: null, false, cancellationToken);

        // Loaded once and materialized, so the Single lookup in the loop searches an in-memory
        // list instead of querying again.
        var staff = (await staffCore.GetStaffAsync(staffIds, cancellationToken)).ToList();

        // Corrections are fetched for the union frame of all staff, so each staff member's lists
        // below must be cut back to their own span.
        TimeAccountCorrectionsDto timeAccountCorrectionsDto = timeAccountCorrectionCore.GetTimeAccountCorrections(staffIds, relevantWorkingDays);
        var creditedTimeOverviews = new List<CreditedTimeOverviewDto>();
        foreach (long currentStaffId in staffIds)
        {
            // Single throws if the staff list holds no record or several records for this id. A
            // duplicated id in staffIds produces a duplicate overview.
            var currentStaff = staff.Single(x => x.Id == currentStaffId);

            // The indexer throws if contract analysis returned no entry for this staff member.
            MonthDefinitionDto[]? monthDefinitionsForCurrentStaff = monthDefinitionsForStaff[currentStaffId].Values.ToArray();
            // Per-staff frame from this person's own months. Every filter below uses it, so
            // another person's wider months cannot pull extra days into this overview.
            DateFrame relevantWorkingDaysForCurrentStaff = new(
                monthDefinitionsForCurrentStaff
                    .Min(x => x.FirstDayOfMonth),
                monthDefinitionsForCurrentStaff
                    .Max(x => x.LastDayOfMonth));

            // Keeps only this staff member's stored variable corrections whose working day falls
            // inside their own frame.
            var relevantVariableTimeAccountCorrections = timeAccountCorrectionsDto.VariableTimeAccountCorrections
                .Where(variableTimeAccountCorrection => variableTimeAccountCorrection.StaffId == currentStaffId && relevantWorkingDaysForCurrentStaff.HasInside(variableTimeAccountCorrection.WorkingDay))
                .ToList();
            var relevantFixedTimeAccountCorrections = timeAccountCorrectionsDto.FixedTimeAccountCorrections
                .Where(fixedTimeAccountCorrection => fixedTimeAccountCorrection.StaffId == currentStaffId && relevantWorkingDaysForCurrentStaff.HasInside(fixedTimeAccountCorrection.WorkingDay))
                .ToList();
            // The automatic included-overtime corrections are the source of the
            // IncludedOvertimeTimeAccountCorrections property.
            var relevantIncludedOvertimeTimeAccountCorrections = timeAccountCorrectionsDto.AutoIncludedOvertimeTimeAccountCorrections
                .Where(autoIncludedOvertimeTimeAccountCorrection => autoIncludedOvertimeTimeAccountCorrection.StaffId == currentStaffId && relevantWorkingDaysForCurrentStaff.HasInside(autoIncludedOvertimeTimeAccountCorrection.WorkingDay))
                .ToList();
            // Holiday corrections come from the calculated evaluation of each day, not from the
            // correction service. Only valid days carrying a calculated holiday correction yield
            // an entry, one per day, stamped with the staff member and that day's date.
            var relevantHolidayTimeAccountCorrections = evaluatedWorkingDays
                .Where(
                    evaluatedWorkingDay =>
                        evaluatedWorkingDay.IsValid &&
                        evaluatedWorkingDay.StaffId == currentStaffId &&
                        relevantWorkingDaysForCurrentStaff.HasInside(evaluatedWorkingDay.Date) &&
                        evaluatedWorkingDay.Evaluation.CalculatedHolidayTimeAccountCorrection != null)
                .Select(
                    evaluatedWorkingDay => new HolidayTimeAccountCorrectionDto(evaluatedWorkingDay.Evaluation.CalculatedHolidayTimeAccountCorrection, currentStaff, evaluatedWorkingDay.Date))
                .ToList();
            // A day can carry several calculated premium corrections. SelectMany flattens them,
            // and each one is wrapped with the staff member and the day's date.
            var relevantPremiumTimeAccountCorrections = evaluatedWorkingDays
                .Where(
                    evaluatedWorkingDay =>
                        evaluatedWorkingDay.IsValid &&
                        evaluatedWorkingDay.StaffId == currentStaffId &&
                        relevantWorkingDaysForCurrentStaff.HasInside(evaluatedWorkingDay.Date) &&
                        evaluatedWorkingDay.Evaluation.CalculatedPremiumTimeAccountCorrections != null)
                .SelectMany(
                    evaluatedWorkingDay => evaluatedWorkingDay.Evaluation.CalculatedPremiumTimeAccountCorrections.Select(
                        premiumTimeAccountCorrection => new PremiumTimeAccountCorrectionDto(premiumTimeAccountCorrection, currentStaff, evaluatedWorkingDay.Date)))
                .ToList();

            // The automatic variable and fixed corrections use the same staff and frame filter as
            // the stored ones.
            var relevantAutoVariableTimeAccountCorrections = timeAccountCorrectionsDto.AutoVariableTimeAccountCorrections
                .Where(variableTimeAccountCorrection => variableTimeAccountCorrection.StaffId == currentStaffId && relevantWorkingDaysForCurrentStaff.HasInside(variableTimeAccountCorrection.WorkingDay))
                .ToList();
            var relevantAutoFixedTimeAccountCorrections = timeAccountCorrectionsDto.AutoFixedTimeAccountCorrections
                .Where(fixedTimeAccountCorrection => fixedTimeAccountCorrection.StaffId == currentStaffId && relevantWorkingDaysForCurrentStaff.HasInside(fixedTimeAccountCorrection.WorkingDay))
                .ToList();
            // The overview is framed by this staff member's own month span, not by the requested
            // month range or the union frame.
            var creditedTimeOverview = new CreditedTimeOverviewDto(currentStaff, relevantWorkingDaysForCurrentStaff)
            {
                VariableTimeAccountCorrections = relevantVariableTimeAccountCorrections,
                FixedTimeAccountCorrections = relevantFixedTimeAccountCorrections,
                IncludedOvertimeTimeAccountCorrections = relevantIncludedOvertimeTimeAccountCorrections,
                HolidayTimeAccountCorrections = relevantHolidayTimeAccountCorrections,
                AutoVariableTimeAccountCorrections = relevantAutoVariableTimeAccountCorrections,
                AutoFixedTimeAccountCorrections = relevantAutoFixedTimeAccountCorrections,
                PremiumTimeAccountCorrections = relevantPremiumTimeAccountCorrections
            };

            // Unlike the holiday and premium lists, this selection does not test IsValid. Every
            // evaluated day of this staff member inside the frame is imported.
            IList<EvaluatedWorkingDayDto> relevantEvaluatedWorkingDaysForCurrentStaff = evaluatedWorkingDays
                .Where(x => x.StaffId == currentStaffId && relevantWorkingDaysForCurrentStaff.HasInside(x.Date))
                .ToList();
            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in relevantEvaluatedWorkingDaysForCurrentStaff)
            {
                creditedTimeOverview.ImportEvaluatedWorkingDay(evaluatedWorkingDay);
            }

            // Results follow the order of staffIds, one overview per id.
            creditedTimeOverviews.Add(creditedTimeOverview);
        }

        return creditedTimeOverviews;
    }

    private void CheckCalculationMonthRangeForGenerationOfCreditedTimeOverview(CalculationMonthRangeDto months)
    {
        CheckUtils.EnsureNotNull(months);

        // The limit is inclusive. A range of 24 calculation months passes, while 25 throws
        // MonthRangeIsTooWideException.
        if (months.GetAmountOfCalculationMonths() > 24)
        {
            throw new MonthRangeIsTooWideException();
        }
    }

    public async Task<IEnumerable<CreditedTimeOverviewDto>> GenerateCreditedTimeOverviewForAllStaffAndDaysAsync(IDateFrame rangeOfWorkingDays, CancellationToken cancellationToken = default)
    {
        IList<long> ids = await staffCore.GetIdsOfStaffAsync(true, cancellationToken);

        return await GenerateCreditedTimeOverviewForSeveralStaffAndDaysAsync(rangeOfWorkingDays, ids, cancellationToken);
    }

    public async Task<IEnumerable<CreditedTimeOverviewDto>> GenerateCreditedTimeOverviewForSingleStaffAndDaysAsync(IDateFrame rangeOfWorkingDays, long staffId, CancellationToken cancellationToken = default)
    {
        // Same single-id wrapping as the month variant. An id with no staff record makes the
        // Single lookup in the worker throw.
        return await GenerateCreditedTimeOverviewForSeveralStaffAndDaysAsync(rangeOfWorkingDays, staffId.ToEnumerable(), cancellationToken);
    }

    public async Task<IEnumerable<CreditedTimeOverviewDto>> GenerateCreditedTimeOverviewForStaffOfStaffGroupAndDaysAsync(IDateFrame rangeOfWorkingDays, long staffGroupId, CancellationToken cancellationToken = default)
    {
        // As in the month variant, membership is taken at today's date rather than within the
        // requested frame.
        IEnumerable<long> actualStaffIdsOfStaffGroup = await StaffGroupCoreBase
            .GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, DateTime.Now.ToItensoDate(), true, cancellationToken);

        return await GenerateCreditedTimeOverviewForSeveralStaffAndDaysAsync(rangeOfWorkingDays, actualStaffIdsOfStaffGroup, cancellationToken);
    }

    private async Task<IEnumerable<CreditedTimeOverviewDto>> GenerateCreditedTimeOverviewForSeveralStaffAndDaysAsync(IDateFrame workingDays, IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
    {
        // This worker has no empty-id shortcut and no width limit. With no ids the services are
        // still called, and the loop yields an empty list.
        CheckUtils.EnsureNotNull(workingDays, staffIds);

        // getEvaluatedWorkingDaysAsync returns for all staff the EvaluatedWorkingDayDto from the active contract
        IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays = await workingDayCalculationCompositionCore
            .GetEvaluatedWorkingDaysAsync(staffIds, workingDays, overallSettings: null, false, cancellationToken);

        var staff = (await staffCore.GetStaffAsync(staffIds, cancellationToken)).ToList();

        // Corrections are fetched for exactly the requested frame, so the filters below only need
        // to match the staff id.
        TimeAccountCorrectionsDto timeAccountCorrectionsDto = timeAccountCorrectionCore.GetTimeAccountCorrections(staffIds, workingDays);
        var creditedTimeOverviews = new List<CreditedTimeOverviewDto>();
        foreach (long currentStaffId in staffIds)
        {
            var currentStaff = staff.Single(x => x.Id == currentStaffId);
            // Materialized per staff member so that the holiday list, the premium list and the
            // import loop all reuse one filtered list.
            IList<EvaluatedWorkingDayDto> evaluatedWorkingDaysForCurrentStaff = evaluatedWorkingDays.Where(x => x.StaffId == currentStaffId).ToList();

            var relevantVariableTimeAccountCorrections = timeAccountCorrectionsDto.VariableTimeAccountCorrections
                .Where(variableTimeAccountCorrection => variableTimeAccountCorrection.StaffId == currentStaffId)
                .ToList();
            var relevantFixedTimeAccountCorrections = timeAccountCorrectionsDto.FixedTimeAccountCorrections
                .Where(fixedTimeAccountCorrection => fixedTimeAccountCorrection.StaffId == currentStaffId)
                .ToList();
            var relevantIncludedOvertimeTimeAccountCorrections = timeAccountCorrectionsDto.AutoIncludedOvertimeTimeAccountCorrections
                .Where(fixedTimeAccountCorrection => fixedTimeAccountCorrection.StaffId == currentStaffId)
                .ToList();
            // Only valid days with a calculated holiday correction count. This list is not
            // materialized, so it stays a deferred query that runs whenever the overview
            // enumerates it.
            var relevantHolidayTimeAccountCorrections = evaluatedWorkingDaysForCurrentStaff
                .Where(x => x.IsValid && x.StaffId == currentStaffId && (x.Evaluation.CalculatedHolidayTimeAccountCorrection is not null))
                .Select(
                    x => new HolidayTimeAccountCorrectionDto(x.Evaluation.CalculatedHolidayTimeAccountCorrection, currentStaff, x.Date));
            // The null-forgiving operator relies on the preceding != null filter. Like the holiday
            // list, this flattened premium list is left deferred.
            var relevantPremiumTimeAccountCorrections = evaluatedWorkingDaysForCurrentStaff
                .Where(evaluatedWorkingDay => evaluatedWorkingDay.IsValid && evaluatedWorkingDay.StaffId == currentStaffId && evaluatedWorkingDay.Evaluation.CalculatedPremiumTimeAccountCorrections != null)
                .SelectMany(
                    (EvaluatedWorkingDayDto evaluatedWorkingDay) => evaluatedWorkingDay.Evaluation.CalculatedPremiumTimeAccountCorrections
                        !.Select(
                            (CalculatedPremiumTimeAccountCorrectionDto premiumTimeAccountCorrection) => new PremiumTimeAccountCorrectionDto(premiumTimeAccountCorrection, currentStaff, evaluatedWorkingDay.Date)));

            var relevantAutoVariableTimeAccountCorrections = timeAccountCorrectionsDto.AutoVariableTimeAccountCorrections
                .Where(variableTimeAccountCorrection => variableTimeAccountCorrection.StaffId == currentStaffId)
                .ToList();
            var relevantAutoFixedTimeAccountCorrections = timeAccountCorrectionsDto.AutoFixedTimeAccountCorrections
                .Where(fixedTimeAccountCorrection => fixedTimeAccountCorrection.StaffId == currentStaffId)
                .ToList();
            // Every staff member's overview uses the same requested frame, whatever their contract
            // months are.
            var creditedTimeOverview = new CreditedTimeOverviewDto(currentStaff, workingDays)
            {
                VariableTimeAccountCorrections = relevantVariableTimeAccountCorrections,
                FixedTimeAccountCorrections = relevantFixedTimeAccountCorrections,
                IncludedOvertimeTimeAccountCorrections = relevantIncludedOvertimeTimeAccountCorrections,
                HolidayTimeAccountCorrections = relevantHolidayTimeAccountCorrections,
                AutoVariableTimeAccountCorrections = relevantAutoVariableTimeAccountCorrections,
                AutoFixedTimeAccountCorrections = relevantAutoFixedTimeAccountCorrections,
                PremiumTimeAccountCorrections = relevantPremiumTimeAccountCorrections
            };

            // Imports all of this staff member's evaluated days, including invalid ones, which the
            // holiday and premium lists exclude.
            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in evaluatedWorkingDaysForCurrentStaff)
            {
                creditedTimeOverview.ImportEvaluatedWorkingDay(evaluatedWorkingDay);
            }

            creditedTimeOverviews.Add(creditedTimeOverview);
        }

        // One overview per entry in staffIds, in the same order.
        return creditedTimeOverviews;
    }
}
