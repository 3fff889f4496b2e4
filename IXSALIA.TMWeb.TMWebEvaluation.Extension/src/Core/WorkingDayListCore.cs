/*
 * Builds working-day lists: per staff member, sums of allocated working days, worked days,
 * allocated days without time booking and absence days per absence cause, plus totals over all
 * evaluated staff. The public methods resolve a set of staff IDs (all active staff, one staff
 * member, or the active members of a staff group) and pass them to one of two private
 * GenerateForSeveralStaffAsync overloads. The calculation-month overload splits the staff by their
 * month definition, runs the date-frame overload once per group and merges the partial lists. The
 * date-frame overload checks the range, loads evaluated working days and reduces them per staff
 * member through the Calculate helpers. CalculateOverallEvaluation then forms the totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebException.Common;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.WorkingDayList;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;
using IEnumerableExtensions = IXSALIA.Library.Utils.Common.IEnumerableExtensions;

// ReSharper disable PossibleMultipleEnumeration

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core
{
    public class WorkingDayListCore : IWorkingDayListCore
    {
        #region Constants

        /// <summary>
        /// Upper bound in elapsed whole years for the range checked in
        /// CheckWorkingDaysSelectionForWorkingDayListGeneration; a range reaching this many years
        /// is rejected.
        /// </summary>
        private const int maximalSupportedYearsForWorkingDayList = 2;

        #endregion

        #region Private readonly

        private readonly IStaffCore staffCore;
        /// <summary>
        /// Held as Lazy so the staff group core is resolved only when a staff-group overload first
        /// reads StaffGroupCoreBase; the other entry points never touch it.
        /// </summary>
        private readonly Lazy<IStaffGroupCoreBase> lazyStaffGroupCoreBase;
        private readonly IContractAnalysisCore contractAnalysisCore;
        private readonly IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore;
        private readonly IAbsenceCauseCore absenceCauseCore;

        #endregion

        #region Properties

        private IStaffGroupCoreBase StaffGroupCoreBase
        {
            get { return lazyStaffGroupCoreBase.Value; }
        }

        #endregion

        #region Constructors

        public WorkingDayListCore(
            IStaffCore staffCore,
            Lazy<IStaffGroupCoreBase> lazyStaffGroupCoreBase,
            IContractAnalysisCore contractAnalysisCore,
            IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore,
            IAbsenceCauseCore absenceCauseCore)
        {
            this.staffCore = staffCore;
            this.lazyStaffGroupCoreBase = lazyStaffGroupCoreBase;
            this.contractAnalysisCore = contractAnalysisCore;
            this.workingDayCalculationCompositionCore = workingDayCalculationCompositionCore;
            this.absenceCauseCore = absenceCauseCore;
        }

        #endregion

        #region Methods

        #region IWorkingDayListCore

        public async Task<SuperiorWorkingDayListDto> GenerateForAllStaffAsync(IDateFrame workingDays, CancellationToken cancellationToken = new CancellationToken())
        {
            CheckUtils.EnsureNotNull(workingDays);

            // Only active staff are evaluated.
            var staffIds = await staffCore.GetIdsOfStaffAsync(staffActivity: true, cancellationToken: cancellationToken);
            // The date-frame overload enumerates staffIds several times (staff lookup, working-day
            // lookup and the per-staff loop), so the sequence should yield the same IDs on every
            // pass.
            var evaluation = await GenerateForSeveralStaffAsync(staffIds, workingDays, cancellationToken);

            return evaluation;
        }

        public async Task<SuperiorWorkingDayListDto> GenerateForAllStaffAsync(CalculationMonthDto calculationMonth, CancellationToken cancellationToken = new CancellationToken())
        {
            CheckUtils.EnsureNotNull(calculationMonth);

            var staffIds = await staffCore.GetIdsOfStaffAsync(staffActivity: true, cancellationToken: cancellationToken);
            var evaluation = await GenerateForSeveralStaffAsync(staffIds, calculationMonth, cancellationToken);

            return evaluation;
        }

        public async Task<SuperiorWorkingDayListDto> GenerateForSingleStaffAsync(long staffId, IDateFrame workingDays, CancellationToken cancellationToken = new CancellationToken())
        {
            CheckUtils.EnsureNotNull(workingDays);

            // ToEnumerable wraps the single ID as a sequence so the same multi-staff path serves
            // one person; the result still carries overall totals, here equal to that one person's
            // sums.
            var evaluation = await GenerateForSeveralStaffAsync(staffId.ToEnumerable(), workingDays, cancellationToken);

            return evaluation;
        }

        public async Task<SuperiorWorkingDayListDto> GenerateForSingleStaffAsync(long staffId, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = new CancellationToken())
        {
            CheckUtils.EnsureNotNull(calculationMonth);

            var evaluation = await GenerateForSeveralStaffAsync(staffId.ToEnumerable(), calculationMonth, cancellationToken);

            return evaluation;
        }

        public async Task<SuperiorWorkingDayListDto> GenerateForStaffOfStaffGroupAsync(long staffGroupId, IDateFrame workingDays, CancellationToken cancellationToken = new CancellationToken())
        {
            CheckUtils.EnsureNotNull(workingDays);

            // Group membership is taken as of the current moment, not as of the evaluated range.
            // Only active staff are included.
            var staffIds = await StaffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.Now, staffActivity: true, cancellationToken: cancellationToken);
            var evaluation = await GenerateForSeveralStaffAsync(staffIds, workingDays, cancellationToken);

            return evaluation;
        }

        public async Task<SuperiorWorkingDayListDto> GenerateForStaffOfStaffGroupAsync(long staffGroupId, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = new CancellationToken())
        {
            CheckUtils.EnsureNotNull(calculationMonth);

            var staffIds = await StaffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.Now, staffActivity: true, cancellationToken: cancellationToken);
            var evaluation = await GenerateForSeveralStaffAsync(staffIds, calculationMonth, cancellationToken);

            return evaluation;
        }

        #endregion

        /// <summary>
        /// Allows workingDays to not consist a single month, but always a whole and complete month
        /// </summary>
        private async Task<SuperiorWorkingDayListDto> GenerateForSeveralStaffAsync(IEnumerable<long> staffIds, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = new CancellationToken())
        {
            CheckUtils.EnsureNotNull(staffIds, calculationMonth);

            // For each staff member the month definitions of the calculation month come back as an
            // inner dictionary; only its first value is kept. First throws if a staff member's
            // inner dictionary is empty, and only staff present as keys here are evaluated at all.
            var monthDefinitions = (await contractAnalysisCore.GetMonthDefinitionsAsDictionaryAsync(calculationMonth.ToCalculationMonthRange(), staffIds, cancellationToken))
                .ToDictionary(x => x.Key, x => x.Value.Values.First());

            IList<SuperiorWorkingDayListDto> evaluations = new List<SuperiorWorkingDayListDto>();

            // Staff whose month definitions are equal are grouped so that each distinct date frame
            // is evaluated in one batch instead of once per person. For example, three staff with
            // definition A and two with B lead to two calls of the date-frame overload.
            foreach (var grouping in monthDefinitions.GroupBy(x => x.Value))
            {
                var monthDefinition = grouping.Key;

                var staffIdsOfGrouping = grouping.Select(x => x.Key).ToList();

                // Each group is evaluated over its own date frame, so staff in one merged result
                // may cover different day ranges.
                var evaluation = await GenerateForSeveralStaffAsync(staffIdsOfGrouping, monthDefinition.ToDateFrame(), cancellationToken);

                evaluations.Add(evaluation);
            }

            // The partial lists each hold totals for their group only; merging rebuilds one list
            // with totals over all groups.
            var mergedEvaluations = MergeWorkingDayLists(evaluations);

            return mergedEvaluations;
        }

        private async Task<SuperiorWorkingDayListDto> GenerateForSeveralStaffAsync(IEnumerable<long> staffIds, IDateFrame workingDays, CancellationToken cancellationToken = new CancellationToken())
        {
            CheckUtils.EnsureNotNull(staffIds, workingDays);
            // Runs before any data is loaded, so an unsupported or too wide range fails without
            // touching staff or working-day data.
            CheckWorkingDaysSelectionForWorkingDayListGeneration(workingDays);

            var staff = await staffCore.GetStaffAsync(staffIds, cancellationToken);
            var evaluatedWorkingDays = await workingDayCalculationCompositionCore.GetEvaluatedWorkingDaysAsync(staffIds, workingDays, null, false, cancellationToken);

            IList<WorkingDayListOfSingleStaffDto> evaluationsOfSingleStaff = new List<WorkingDayListOfSingleStaffDto>();

            foreach (var staffId in staffIds)
            {
                // Single throws if the loaded staff contain no entry or more than one entry for
                // this ID, so every requested ID must resolve to exactly one staff record.
                var staffOfThisDay = staff.Single(x => x.Id == staffId);

                var evaluatedStaffWorkingDays = evaluatedWorkingDays.Where(x => x.StaffId == staffId).ToList();

                // Days failing IsValidOrUnassignedContract are left out of every sum below. The
                // helpers filter again on the per-day IsValid flag, so a day can pass this filter
                // yet add nothing to the totals.
                var validEvaluatedStaffWorkingDays = evaluatedStaffWorkingDays.Where(x => x.IsValidOrUnassignedContract).ToList();
                var allocatedWorkingDays = CalculateAllocatedWorkingDays(validEvaluatedStaffWorkingDays);
                var workedDays = CalculateWorkedDays(validEvaluatedStaffWorkingDays);
                var allocatedWorkingDaysWithoutTimeBooking = CalculateAllocatedWorkingDaysWithoutTimeBooking(validEvaluatedStaffWorkingDays);
                var absenceDaysPerAbsenceCause = CalculateAbsenceDaysPerAbsenceCause(validEvaluatedStaffWorkingDays);

                // The staff member counts as valid only when the filter above dropped no day. Days
                // that pass it but are not IsValid do not affect this flag.
                var isEvaluationValidForStaff = evaluatedStaffWorkingDays.Count() == validEvaluatedStaffWorkingDays.Count();

                var workingDayFazListOfSingleStaff = new WorkingDayListOfSingleStaffDto
                {
                    Staff = staffOfThisDay,
                    AllocatedWorkingDays = allocatedWorkingDays,
                    WorkedDays = workedDays,
                    AllocatedWorkingDaysWithoutTimeBooking = allocatedWorkingDaysWithoutTimeBooking,
                    AbsenceDaysPerAbsenceCause = absenceDaysPerAbsenceCause,
                    IsValid = isEvaluationValidForStaff
                };

                evaluationsOfSingleStaff.Add(workingDayFazListOfSingleStaff);
            }

            // Only active absence causes are listed. Causes found in
            // the staff data are still added to the totals by CalculateOverallEvaluation.
            var absenceCauses = await absenceCauseCore.GetAbsenceCausesAsync(isActive: true, cancellationToken: cancellationToken);

            var overallEvaluation = CalculateOverallEvaluation(evaluationsOfSingleStaff, absenceCauses);

            return new SuperiorWorkingDayListDto
            {
                StaffEvaluations = evaluationsOfSingleStaff,
                AbsenceCauses = absenceCauses,
                OverallEvaluation = overallEvaluation
            };
        }

        private void CheckWorkingDaysSelectionForWorkingDayListGeneration(IDateFrame workingDays)
        {
            // The general evaluation limits are checked first; the working-day list then applies
            // its own narrower limit below.
            SupportedLimits.CheckIsEvaluationDateFrameSupported(workingDays);

            // Too high impacts on performance and usability.
            var timeSpan = new DateDiff(workingDays.FirstDate.DateTime, workingDays.LastDate.ReduceDay(5).DateTime);
            if (timeSpan.ElapsedYears >= maximalSupportedYearsForWorkingDayList)
            {
                throw new DurationOfTimeRangeIsTooWideException();
            }
        }

        private double CalculateAllocatedWorkingDays(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDays);

            // Only days flagged IsValid contribute; a day without an Evaluation adds 0. An empty
            // input yields 0.
            var result = evaluatedWorkingDays.Where(evaluatedWorkingDay => evaluatedWorkingDay.IsValid)
                .Sum(evaluatedWorkingDay => evaluatedWorkingDay.Evaluation?.AllocatedWorkingDayAppraisalInDays ?? 0);

            return result;
        }

        private int CalculateWorkedDays(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDays);

            // Same rule as the allocated-day sum, but on the worked-day appraisal, which yields a
            // whole number of days.
            var result = evaluatedWorkingDays.Where(evaluatedWorkingDay => evaluatedWorkingDay.IsValid)
                .Sum(evaluatedWorkingDay => evaluatedWorkingDay.Evaluation?.WorkedDayAppraisalInDays ?? 0);

            return result;
        }

        private double CalculateAllocatedWorkingDaysWithoutTimeBooking(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDays);

            // Same filtering and null handling as the other sums, applied to the appraisal of
            // allocated days that have no time booking.
            var result = evaluatedWorkingDays.Where(evaluatedWorkingDay => evaluatedWorkingDay.IsValid)
                .Sum(evaluatedWorkingDay => evaluatedWorkingDay.Evaluation?.AllocatedWorkingDaysWithoutTimeBookingAppraisalInDays ?? 0);

            return result;
        }

        /// <summary>
        /// Returns absence-cause ID to absence days, summed over the valid days. A cause appears as
        /// a key only if at least one valid day lists it.
        /// </summary>
        private IDictionary<long, double> CalculateAbsenceDaysPerAbsenceCause(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDays);

            var result = new Dictionary<long, double>();
            foreach (var workingDay in evaluatedWorkingDays)
            {
                if (workingDay.IsValid)
                {
                    var dictionary = workingDay.Evaluation.AbsenceEvaluation.AbsenceDayEvaluationsPerAbsenceCause;
                    foreach (var absenceCause in dictionary.Keys)
                    {
                        // The list holds the absence-day evaluation results recorded for this
                        // cause on this day; Full counts 1 and Half counts 0.5, other results
                        // count 0.
                        var wholeDaysEvaluation = dictionary[absenceCause];

                        double absenceDays = 0;
                        absenceDays += wholeDaysEvaluation.Count(x => x == AbsenceDayEvaluationResultType.Full);
                        absenceDays += wholeDaysEvaluation.Count(x => x == AbsenceDayEvaluationResultType.Half) * 0.5;

                        // It makes no sense to have an absence day value higher than 1. In this case we mistake full day and half day absences.
                        absenceDays = Math.Min(absenceDays, 1);

                        // The key is created with 0 on its first occurrence so the addition below
                        // never reads a missing key.
                        if (!result.ContainsKey(absenceCause.Id))
                        {
                            result[absenceCause.Id] = 0;
                        }
                        result[absenceCause.Id] += absenceDays;
                    }
                }
            }

            return result;
        }

        private WorkingDayListDto CalculateOverallEvaluation(IEnumerable<WorkingDayListOfSingleStaffDto> evaluationsOfSingleStaff, IEnumerable<AbsenceCauseDto> absenceCauses)
        {
            CheckUtils.EnsureNotNull(evaluationsOfSingleStaff, absenceCauses);

            // The union of listed cause IDs and IDs found in the staff data may hold duplicates;
            // the loop below only assigns 0 by key, so duplicates do no harm.
            List<long> allAbsenceCauseIds = absenceCauses.Select(x => x.Id).Concat(evaluationsOfSingleStaff.SelectMany(x => x.AbsenceDaysPerAbsenceCause.Keys).ToList()).ToList();

            var sumAllocatedWorkingDays = evaluationsOfSingleStaff.Sum(x => x.AllocatedWorkingDays);
            var sumWorkedDays = evaluationsOfSingleStaff.Sum(x => x.WorkedDays);
            var sumAllocatedWorkingDaysWithoutTimeBooking = evaluationsOfSingleStaff.Sum(x => x.AllocatedWorkingDaysWithoutTimeBooking);

            IDictionary<long, double> sumAbsenceDaysPerAbsenceCause = new Dictionary<long, double>();
            // Every cause gets a 0 entry first, so causes without any absence still show up in the
            // totals, and the addition below always finds its key.
            foreach (var absenceCauseId in allAbsenceCauseIds)
            {
                sumAbsenceDaysPerAbsenceCause[absenceCauseId] = 0;
            }

            foreach (var evaluationOfSingleStaff in evaluationsOfSingleStaff)
            {
                foreach (var absenceCauseId in evaluationOfSingleStaff.AbsenceDaysPerAbsenceCause.Keys)
                {
                    var currentValue = evaluationOfSingleStaff.AbsenceDaysPerAbsenceCause[absenceCauseId];

                    sumAbsenceDaysPerAbsenceCause[absenceCauseId] += currentValue;
                }
            }

            // All returns true for an empty sequence, so a list without staff evaluations is
            // reported as valid with all sums at 0.
            var isEvaluationValid = evaluationsOfSingleStaff.All(x => x.IsValid);

            var overallEvaluation = new WorkingDayListDto
            {
                AllocatedWorkingDays = sumAllocatedWorkingDays,
                WorkedDays = sumWorkedDays,
                AllocatedWorkingDaysWithoutTimeBooking = sumAllocatedWorkingDaysWithoutTimeBooking,
                AbsenceDaysPerAbsenceCause = sumAbsenceDaysPerAbsenceCause,
                IsValid = isEvaluationValid
            };

            return overallEvaluation;
        }

        private SuperiorWorkingDayListDto MergeWorkingDayLists(IEnumerable<SuperiorWorkingDayListDto> evaluations)
        {
            CheckUtils.EnsureNotNull(evaluations);

            var allStaffIds = evaluations.SelectMany(x => x.StaffEvaluations).Select(x => x.Staff.Id).ToList();
            // Each staff ID may occur in only one partial list; a repeated ID across groups would
            // be counted twice in the totals, so it is rejected.
            if (allStaffIds.Count() != allStaffIds.Distinct().Count())
            {
                // Should not happen as we process every staff member only once
                throw new NotSupportedException();
            }

            IList<WorkingDayListOfSingleStaffDto> staffEvaluations = new List<WorkingDayListOfSingleStaffDto>();
            foreach (var evaluation in evaluations)
            {
                // Each staff evaluation is rebuilt through the WorkingDayListOfSingleStaffDto
                // constructor that takes an existing evaluation before it goes into the merged
                // list.
                var convertedStaffEvaluations = evaluation.StaffEvaluations.Select(x => new WorkingDayListOfSingleStaffDto(x)).ToList();

                staffEvaluations.AddRange(convertedStaffEvaluations);
            }

            // Distinct relies on the equality defined by AbsenceCauseDto to drop causes listed by
            // several partial lists.
            var allAbsenceCauses = evaluations.SelectMany(x => x.AbsenceCauses).Distinct().ToList();

            // Totals are computed again from the merged staff evaluations rather than added up
            // from the partial totals, so the merged result follows the same rules as a single
            // batch.
            var overallEvaluation = CalculateOverallEvaluation(staffEvaluations, allAbsenceCauses);

            return new SuperiorWorkingDayListDto
            {
                AbsenceCauses = allAbsenceCauses,
                OverallEvaluation = overallEvaluation,
                StaffEvaluations = staffEvaluations
            };
        }

        #endregion
    }
}
