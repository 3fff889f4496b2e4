/*
 * Aggregates a month's evaluated working days into one month result. CalculateMonth derives the
 * month's validity from every given day, then keeps only valid past or current days and sums their
 * per-day times, premium evaluations, balance changes and corrections into an
 * EvaluatedMonthResultDto. Most sum helpers are all-or-nothing: if any day passed to them fails
 * IsValidOrUnassignedContract they return zero, or null for the balance change. The premium,
 * period-violation, deduction and mandatory-overtime helpers instead skip days that are not
 * IsValid. Total time with absence and carry-over are computed last from the finished totals, so
 * they depend on that order.
 */
namespace IXSALIA.TMWeb.TMWebCore.Calculation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
    using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
    using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
    using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;

    /// <summary>
    /// Implements the month calculation core for calculations on the month level.
    /// </summary>
    public class MonthCalculationCore : IMonthCalculationCore
    {
        #region ctor IMonthCalculationCore

        /// <summary>
        /// Initializes a new instance of the <see cref="MonthCalculationCore" /> class.
        /// </summary>
        public MonthCalculationCore()
        {
        }

        #endregion

        #region IMonthCalculationCore

        /// <summary>
        /// Calculates the month from the given evaluated working days.
        /// </summary>
        /// <param name="calculationBase">The calculation base.</param>
        /// <returns>An instance of type <see cref="EvaluatedMonthDto" /> containing all the results of the month calculation.</returns>
        public EvaluatedMonthDto CalculateMonth(MonthCalculationBaseDto calculationBase)
        {
            // The validity will be set according to the order HighSeverity <---> LowSeverity 
            WorkingDayValidityType validity = this.CalculateValidityBasedOnWorkingDays(calculationBase.EvaluatedWorkingDays);

            // The validity above is computed over the full, unfiltered day list, so invalid and
            // prospective days still influence the month's validity even though they are left out
            // of every total below.
            var evaluatedMonth = new EvaluatedMonthDto(calculationBase.MonthDefinition)
            {
                Validity = validity
            };

            // ToList materializes the filtered days once, so the many helpers below all enumerate
            // the same list without re-running the predicate, which null-checks each day and
            // throws on an unsupported chronological state.
            IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth = calculationBase.EvaluatedWorkingDays.Where(this.IsEvaluatedWorkingDayRelevantForMonthCalculation).ToList();

            // Each total is computed independently from the filtered list. Because that list holds
            // only IsValid days, an all-or-nothing guard in a helper trips only when a day that
            // passed IsValid still reports IsValidOrUnassignedContract as false. The balance
            // change additionally depends on the month definition's state.
            EvaluatedMonthResultDto evaluation = new EvaluatedMonthResultDto()
            {
                TotalTime = this.CalculateTotalTimeOfMonth(evaluatedWorkingDaysOfMonth),
                TotalTimeOfTimeBookingPairs = this.CalculateTotalTimeOfTimeBookingPairsOfMonth(evaluatedWorkingDaysOfMonth),
                TotalBookedWorkingTimes = this.CalculateTotalBookedWorkingTimes(evaluatedWorkingDaysOfMonth),
                TotalOfficialAbsenceTime = this.CalculateTotalOfficialAbsenceTimeOfMonth(evaluatedWorkingDaysOfMonth),
                TotalBookedBreaksTime = CalculateTotalBookedBreaksTimeOfMonth(evaluatedWorkingDaysOfMonth),
                TotalBreaksTimeCorrection = this.CalculateTotalBreaksTimeCorrectionOfMonth(evaluatedWorkingDaysOfMonth),
                TotalBreaksTime = this.CalculateTotalBreaksTimeOfMonth(evaluatedWorkingDaysOfMonth),
                TotalAbsenceTime = this.CalculateTotalAbsenceTimeOfMonth(evaluatedWorkingDaysOfMonth),
                TotalAllocatedTime = this.CalculateTotalAllocatedTimeOfMonth(evaluatedWorkingDaysOfMonth),
                TotalTimeAccountCorrection = this.CalculateTotalTimeAccountCorrectionOfMonth(evaluatedWorkingDaysOfMonth),
                PremiumEvaluation = this.CalculatePremiumEvaluations(evaluatedWorkingDaysOfMonth),
                TotalBalanceChange = this.CalculateTotalBalanceChange(evaluatedWorkingDaysOfMonth, calculationBase.MonthDefinition.State),
                TotalWorkingTimesCorrectionDueToWorkingTimePeriodViolations = this.CalculateTotalWorkingTimesCorrectionDueToWorkingTimePeriodViolations(evaluatedWorkingDaysOfMonth),
                TotalBookedWorkingTimesDeduction = this.CalculateTotalBookedWorkingTimesDeduction(evaluatedWorkingDaysOfMonth),
                TotalMandatoryOvertime = this.CalculateTotalMandatoryOvertime(evaluatedWorkingDaysOfMonth)
            };

            // This must run after the initializer, because it reads TotalTime and TotalAbsenceTime
            // from the finished result; for example 150h total time plus 8h absence gives 158h.
            evaluation.TotalTimeWithAbsenceTime = this.CalculateTotalTimeWithAbsenceTimeOfMonth(evaluation.TotalTime, evaluation.TotalAbsenceTime);
            // Continuing the example, 158h minus 160h allocated gives a carry-over of -2h, and a
            // positive value means more time than allocated. If the guards zeroed the totals, the
            // carry-over is zero as well.
            evaluation.CarryOverWorkingTime = this.CalculateCarryOverWorkingTime(evaluation.TotalTimeWithAbsenceTime, evaluation.TotalAllocatedTime);

            // The result is attached only once it is complete, including the two derived figures.
            evaluatedMonth.Evaluation = evaluation;

            return evaluatedMonth;
        }

        /// <summary>
        /// Decides which days count toward the month totals: a day must be valid and either in the
        /// past or current.
        /// </summary>
        private bool IsEvaluatedWorkingDayRelevantForMonthCalculation(EvaluatedWorkingDayDto evaluatedWorkingDay)
        {
            // Every day is checked for null here, so a null entry in the list stops the filtering.
            CheckUtils.EnsureNotNull(evaluatedWorkingDay);

            // Invalid days are rejected before the state switch, so their chronological state is
            // never inspected.
            if (!evaluatedWorkingDay.IsValid)
            {
                return false;
            }

            switch (evaluatedWorkingDay.ChronologicalState)
            {
                // Past and current days have bookings that can be totalled.
                case WorkingDayChronologicalStateType.PastWorkingDay:
                case WorkingDayChronologicalStateType.CurrentWorkingDay:
                    return true;

                // Prospective and unknown days are excluded, so days still to come add nothing to
                // the month's totals.
                case WorkingDayChronologicalStateType.ProspectiveWorkingDay:
                case WorkingDayChronologicalStateType.Unknown:
                    return false;

                // Any other enum value throws, so a new chronological state must be handled here
                // before a month containing such a day can be calculated.
                default:
                    throw new NotSupportedException($"not implemented for {evaluatedWorkingDay.ChronologicalState}");
            }
        }

        /// <summary>
        /// Sums each day's Evaluation.TotalTime. A null or empty input yields zero, and so does a
        /// list in which any day fails IsValidOrUnassignedContract.
        /// </summary>
        public TimeSpan CalculateTotalTimeOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDaysOfMonth);

            // if not all evaluated working days are valid return 0
            if (evaluatedWorkingDaysOfMonth == null || evaluatedWorkingDaysOfMonth.Any(x => !x.IsValidOrUnassignedContract))
            {
                // One failing day zeroes the whole total instead of excluding just that day; for
                // example, 20 good days and 1 failing day give zero.
                return TimeSpan.Zero;
            }

            var totalTimeOfMonth = TimeSpan.Zero;

            // The ordering by date does not change the resulting sum.
            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in evaluatedWorkingDaysOfMonth.OrderBy(x => x.Date))
            {
                // A day without an Evaluation contributes zero rather than failing.
                totalTimeOfMonth += evaluatedWorkingDay.Evaluation?.TotalTime ?? TimeSpan.Zero;
            }

            return totalTimeOfMonth;
        }

        /// <summary>
        /// Same all-or-nothing pattern as the total time, applied to each day's
        /// TotalTimeOfTimeBookingPairs.
        /// </summary>
        public TimeSpan CalculateTotalTimeOfTimeBookingPairsOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDaysOfMonth);

            // if not all evaluated working days are valid return 0
            if (evaluatedWorkingDaysOfMonth == null || evaluatedWorkingDaysOfMonth.Any(x => !x.IsValidOrUnassignedContract))
            {
                return TimeSpan.Zero;
            }

            var totalTimeOfTimeBookingPairs = TimeSpan.Zero;

            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in evaluatedWorkingDaysOfMonth.OrderBy(x => x.Date))
            {
                totalTimeOfTimeBookingPairs += evaluatedWorkingDay.Evaluation?.TotalTimeOfTimeBookingPairs ?? TimeSpan.Zero;
            }

            return totalTimeOfTimeBookingPairs;
        }

        /// <summary>
        /// Same all-or-nothing pattern, applied to each day's TotalBookedWorkingTimes.
        /// </summary>
        public TimeSpan CalculateTotalBookedWorkingTimes(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDaysOfMonth);

            // if not all evaluated working days are valid return 0
            if (evaluatedWorkingDaysOfMonth == null || evaluatedWorkingDaysOfMonth.Any(x => !x.IsValidOrUnassignedContract))
            {
                return TimeSpan.Zero;
            }

            var totalBookedWorkingTimeOfMonth = TimeSpan.Zero;

            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in evaluatedWorkingDaysOfMonth.OrderBy(x => x.Date))
            {
                totalBookedWorkingTimeOfMonth += evaluatedWorkingDay.Evaluation?.TotalBookedWorkingTimes ?? TimeSpan.Zero;
            }

            return totalBookedWorkingTimeOfMonth;
        }

        /// <summary>
        /// Unlike the helpers above, this one has no EnsureNotNull call, so a null input simply
        /// returns zero through the guard below.
        /// </summary>
        public TimeSpan CalculateTotalOfficialAbsenceTimeOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth)
        {
            // if not all evaluated working days are valid return 0
            if (evaluatedWorkingDaysOfMonth == null || evaluatedWorkingDaysOfMonth.Any(x => !x.IsValidOrUnassignedContract))
            {
                return TimeSpan.Zero;
            }

            var totalBookedOfficialAbsenceTimeOfMonth = TimeSpan.Zero;

            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in evaluatedWorkingDaysOfMonth.OrderBy(x => x.Date))
            {
                totalBookedOfficialAbsenceTimeOfMonth += evaluatedWorkingDay.Evaluation?.TotalOfficialAbsenceTime ?? TimeSpan.Zero;
            }

            return totalBookedOfficialAbsenceTimeOfMonth;
        }

        /// <summary>
        /// Calculates the total booked breaks time of the month from the given evaluated working days of the month.
        /// </summary>
        /// <param name="evaluatedWorkingDaysOfMonth">The evaluated working days of the month.</param>
        /// <returns>The total booked breaks time of the month if all evaluated working days are valid, otherwise zero.</returns>
        public static TimeSpan CalculateTotalBookedBreaksTimeOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth)
        {
            // if not all evaluated working days are valid return 0
            if (evaluatedWorkingDaysOfMonth == null || evaluatedWorkingDaysOfMonth.Any(x => !x.IsValidOrUnassignedContract))
            {
                // A null input also ends here, since this static helper performs no separate null
                // check; CalculateMonth calls it without this.
                return TimeSpan.Zero;
            }

            var totalBookedBreaksTimeOfMonth = TimeSpan.Zero;

            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in evaluatedWorkingDaysOfMonth.OrderBy(x => x.Date))
            {
                totalBookedBreaksTimeOfMonth += evaluatedWorkingDay.Evaluation?.TotalBookedBreaksTime ?? TimeSpan.Zero;
            }

            return totalBookedBreaksTimeOfMonth;
        }

        /// <summary>
        /// Sums the breaks-time correction from each day's BreakEvaluation, treating a missing
        /// Evaluation or BreakEvaluation as zero, under the same all-or-nothing guard.
        /// </summary>
        public TimeSpan CalculateTotalBreaksTimeCorrectionOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth)
        {
            // if not all evaluated working days are valid return 0
            if (evaluatedWorkingDaysOfMonth == null || evaluatedWorkingDaysOfMonth.Any(x => !x.IsValidOrUnassignedContract))
            {
                return TimeSpan.Zero;
            }

            var totalBreaksTimeCorrectionOfMonth = TimeSpan.Zero;

            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in evaluatedWorkingDaysOfMonth)
            {
                totalBreaksTimeCorrectionOfMonth += evaluatedWorkingDay.Evaluation?.BreakEvaluation?.BreaksTimeCorrection ?? TimeSpan.Zero;
            }

            return totalBreaksTimeCorrectionOfMonth;
        }

        /// <summary>
        /// Total breaks are correction plus booked breaks per day, so for the same input this
        /// equals the sum of the two previous helpers.
        /// </summary>
        public TimeSpan CalculateTotalBreaksTimeOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth)
        {
            // if not all evaluated working days are valid return 0
            if (evaluatedWorkingDaysOfMonth == null || evaluatedWorkingDaysOfMonth.Any(x => !x.IsValidOrUnassignedContract))
            {
                return TimeSpan.Zero;
            }

            var totalBreaksTimeOfMonth = TimeSpan.Zero;

            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in evaluatedWorkingDaysOfMonth)
            {
                // For example, a day with 30 minutes of booked breaks and a 15-minute correction
                // adds 45 minutes across these two lines.
                totalBreaksTimeOfMonth += evaluatedWorkingDay.Evaluation?.BreakEvaluation?.BreaksTimeCorrection ?? TimeSpan.Zero;
                totalBreaksTimeOfMonth += evaluatedWorkingDay.Evaluation?.TotalBookedBreaksTime ?? TimeSpan.Zero;
            }

            return totalBreaksTimeOfMonth;
        }

        /// <summary>
        /// Sums each day's AbsenceTime; the result feeds TotalTimeWithAbsenceTime in
        /// CalculateMonth.
        /// </summary>
        public TimeSpan CalculateTotalAbsenceTimeOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth)
        {
            // if not all evaluated working days are valid return 0
            if (evaluatedWorkingDaysOfMonth == null || evaluatedWorkingDaysOfMonth.Any(x => !x.IsValidOrUnassignedContract))
            {
                return TimeSpan.Zero;
            }

            var totalAbsenceTimeOfMonth = TimeSpan.Zero;

            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in evaluatedWorkingDaysOfMonth)
            {
                totalAbsenceTimeOfMonth += evaluatedWorkingDay.Evaluation?.AbsenceTime ?? TimeSpan.Zero;
            }

            return totalAbsenceTimeOfMonth;
        }

        /// <summary>
        /// Sums each day's AllocatedTime; the result is subtracted when computing the carry-over.
        /// </summary>
        public TimeSpan CalculateTotalAllocatedTimeOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth)
        {
            // if not all evaluated working days are valid return 0
            if (evaluatedWorkingDaysOfMonth == null || evaluatedWorkingDaysOfMonth.Any(x => !x.IsValidOrUnassignedContract))
            {
                return TimeSpan.Zero;
            }

            var totalAllocatedTimeOfMonth = TimeSpan.Zero;

            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in evaluatedWorkingDaysOfMonth)
            {
                totalAllocatedTimeOfMonth += evaluatedWorkingDay.Evaluation?.AllocatedTime ?? TimeSpan.Zero;
            }

            return totalAllocatedTimeOfMonth;
        }

        /// <summary>
        /// Sums each day's TotalTimeAccountCorrection under the same all-or-nothing guard.
        /// </summary>
        public TimeSpan CalculateTotalTimeAccountCorrectionOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth)
        {
            // if not all evaluated working days are valid return 0
            if (evaluatedWorkingDaysOfMonth == null || evaluatedWorkingDaysOfMonth.Any(x => !x.IsValidOrUnassignedContract))
            {
                return TimeSpan.Zero;
            }

            var timeAccountCorrectionOvertimeOfMonth = TimeSpan.Zero;

            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in evaluatedWorkingDaysOfMonth)
            {
                timeAccountCorrectionOvertimeOfMonth += evaluatedWorkingDay.Evaluation?.TotalTimeAccountCorrection ?? TimeSpan.Zero;
            }

            return timeAccountCorrectionOvertimeOfMonth;
        }

        /// <summary>
        /// A plain addition with no validity check of its own, so a zero produced by a guard
        /// upstream passes straight through.
        /// </summary>
        public TimeSpan CalculateTotalTimeWithAbsenceTimeOfMonth(TimeSpan totalTimeOfMonth, TimeSpan totalAbsenceTimeOfMonth)
        {
            return totalTimeOfMonth + totalAbsenceTimeOfMonth;
        }

        /// <summary>
        /// A negative result means less time was worked, including absence, than was allocated for
        /// the month.
        /// </summary>
        public TimeSpan CalculateCarryOverWorkingTime(TimeSpan totalTimeWithAbsenceTimeOfMonth, TimeSpan totalAllocatedTimeOfMonth)
        {
            return totalTimeWithAbsenceTimeOfMonth - totalAllocatedTimeOfMonth;
        }

        /// <summary>
        /// Merges the premium evaluations of all valid days. Days that are not IsValid are skipped
        /// individually instead of zeroing the whole result.
        /// </summary>
        public SummedPremiumEvaluationDto CalculatePremiumEvaluations(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDaysOfMonth);

            // Evaluation is dereferenced without a null-conditional, so every valid day is
            // expected to carry an Evaluation. Days whose PremiumEvaluation is null are dropped.
            List<PremiumEvaluationDto> premiumEvaluationsOfEveryDay = evaluatedWorkingDaysOfMonth.Where(x => x.IsValid).Select(x => x.Evaluation.PremiumEvaluation).Where(x => x != null).ToList();

            // With no qualifying days, an empty summed evaluation is returned rather than null.
            var summedPremiumEvaluation = new SummedPremiumEvaluationDto();

            foreach (PremiumEvaluationDto e in premiumEvaluationsOfEveryDay)
            {
                // Import accumulates each day's premium evaluation into the single running sum.
                summedPremiumEvaluation.Import(e);
            }

            return summedPremiumEvaluation;
        }

        /// <summary>
        /// Returns null unless the month is in the past and every given day passes
        /// IsValidOrUnassignedContract.
        /// </summary>
        public TimeSpan? CalculateTotalBalanceChange(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth, MonthChronologicalStateType monthState)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDaysOfMonth);

            // Current and prospective months therefore never report a balance change, and a single
            // failing day in a past month also yields null instead of zero.
            if (monthState != MonthChronologicalStateType.PastMonth || evaluatedWorkingDaysOfMonth.Any(x => !x.IsValidOrUnassignedContract))
            {
                return null;
            }

            // A day without a BalanceChange counts as zero in the sum.
            return TimeSpanUtils.Sum(evaluatedWorkingDaysOfMonth, evaluatedWorkingDay => evaluatedWorkingDay.BalanceChange ?? TimeSpan.Zero);
        }

        /// <summary>
        /// Sums the working-time corrections caused by working-time-period violations over valid
        /// days, treating a missing WorkingTimePeriodsEvaluation as zero.
        /// </summary>
        public TimeSpan CalculateTotalWorkingTimesCorrectionDueToWorkingTimePeriodViolations(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDaysOfMonth);

            return evaluatedWorkingDaysOfMonth.Where(x => x.IsValid).Select(x => x.Evaluation.WorkingTimePeriodsEvaluation?.TotalWorkingTimesCorrectionForTotalTimeCalculation ?? TimeSpan.Zero).Sum();
        }

        /// <summary>
        /// Sums TotalBookedWorkingTimesDeduction over valid days only; as with the premiums, each
        /// valid day needs a non-null Evaluation.
        /// </summary>
        public TimeSpan CalculateTotalBookedWorkingTimesDeduction(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDaysOfMonth);

            return evaluatedWorkingDaysOfMonth.Where(x => x.IsValid).Select(x => x.Evaluation.TotalBookedWorkingTimesDeduction).Sum();
        }

        /// <summary>
        /// Sums TotalMandatoryOvertime over valid days, with the same requirement that each valid
        /// day carry an Evaluation.
        /// </summary>
        public TimeSpan CalculateTotalMandatoryOvertime(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDays);

            return evaluatedWorkingDays.Where(x => x.IsValid).Select(x => x.Evaluation.TotalMandatoryOvertime).Sum();
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Reduces the days' validities to the one with the largest underlying numeric value.
        /// </summary>
        private WorkingDayValidityType CalculateValidityBasedOnWorkingDays(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfWeek)
        {
            // An empty list yields Unknown, because no day exists whose validity could be taken
            // over.
            if (!evaluatedWorkingDaysOfWeek.Any())
            {
                return WorkingDayValidityType.Unknown;
            }
            
            // Starting at int.MinValue guarantees that the first day's value always replaces the
            // seed.
            var worstValidity = int.MinValue;

            foreach (EvaluatedWorkingDayDto workingDay in evaluatedWorkingDaysOfWeek)
            {
                // For example, days whose validities have underlying values 1, 3 and 2 leave 3.
                worstValidity = Math.Max(worstValidity, (int)workingDay.Validity);
            }

            // The result is always the validity of one of the given days, cast back from its
            // numeric value.
            return (WorkingDayValidityType)worstValidity;
        }

        #endregion
    }
}
