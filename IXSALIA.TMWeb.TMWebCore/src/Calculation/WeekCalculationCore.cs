/*
 * Condenses a week of evaluated working days into one evaluated week: total time, absence time,
 * summed premium evaluation and an overall validity. CalculateWeek passes the same sequence of
 * days to four independent methods, which share no state. The two totals drop to zero when any day
 * is neither valid nor on an unassigned contract. Premiums come only from valid days.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Week;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebCore.Calculation
{
    public class WeekCalculationCore : IWeekCalculationCore
    {
        #region Constructor

        public WeekCalculationCore()
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The day sequence is enumerated separately by each of the four calculations.
        /// </summary>
        public EvaluatedWeekDto CalculateWeek(WeekCalculationBaseDto weekCalculationBase)
        {
            return new EvaluatedWeekDto(weekCalculationBase.Year, weekCalculationBase.WeekOfYear)
            {
                TotalTime = CalculateTotalTimeOfWeek(weekCalculationBase.EvaluatedWorkingDays),
                TotalAbsenceTime = CalculateTotalAbsenceTimeOfWeek(weekCalculationBase.EvaluatedWorkingDays),
                PremiumEvaluation = CalculatePremiumEvaluations(weekCalculationBase.EvaluatedWorkingDays),
                ReasonOfInvalidity = CalculateReasonOfInvalidityBasedOnWorkingDays(weekCalculationBase.EvaluatedWorkingDays)
            };
        }

        public TimeSpan CalculateTotalTimeOfWeek(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfWeek)
        {
            // One day that is neither valid nor on an unassigned contract zeroes the whole week.
            // For example, six valid days of 8 h plus one such day give zero, not 48 h.
            if (evaluatedWorkingDaysOfWeek == null || evaluatedWorkingDaysOfWeek.Any(x => !x.IsValidOrUnassignedContract))
            {
                return TimeSpan.Zero;
            }

            TimeSpan totalTimeOfWeek = TimeSpan.Zero;
            foreach (EvaluatedWorkingDayDto currEvaluatedWorkingDay in evaluatedWorkingDaysOfWeek.OrderBy(x => x.Date))
            {
                // A day without an evaluation adds zero.
                totalTimeOfWeek += currEvaluatedWorkingDay.Evaluation?.TotalTime ?? TimeSpan.Zero;
            }

            return totalTimeOfWeek;
        }

        public TimeSpan CalculateTotalAbsenceTimeOfWeek(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfWeek)
        {
            // The same all-or-nothing rule as for the total time applies here.
            if (evaluatedWorkingDaysOfWeek == null || evaluatedWorkingDaysOfWeek.Any(x => !x.IsValidOrUnassignedContract))
            {
                return TimeSpan.Zero;
            }

            TimeSpan totalTimeOfWeek = TimeSpan.Zero;
            foreach (EvaluatedWorkingDayDto currEvaluatedWorkingDay in evaluatedWorkingDaysOfWeek.OrderBy(x => x.Date))
            {
                totalTimeOfWeek += currEvaluatedWorkingDay.Evaluation?.AbsenceTime ?? TimeSpan.Zero;
            }

            return totalTimeOfWeek;
        }

        public SummedPremiumEvaluationDto CalculatePremiumEvaluations(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfWeek)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDaysOfWeek);

            // Only IsValid days count, which is stricter than the totals' rule, and days without a
            // premium evaluation are skipped.
            var premiumEvaluations = evaluatedWorkingDaysOfWeek.Where(x => x.IsValid).Select(x => x.Evaluation.PremiumEvaluation).Where(x => x != null).ToList();
            var summedEvaluation = new SummedPremiumEvaluationDto();

            foreach (PremiumEvaluationDto premiumEvaluation in premiumEvaluations)
            {
                // Each valid day's premium evaluation is imported into the one summed result.
                summedEvaluation.Import(premiumEvaluation);
            }

            return summedEvaluation;
        }

        private WorkingDayValidityType CalculateReasonOfInvalidityBasedOnWorkingDays(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfWeek)
        {
            // An empty week is reported as Valid.
            if (!evaluatedWorkingDaysOfWeek.Any())
            {
                return WorkingDayValidityType.Valid;
            }

            // Starting at int.MinValue lets the first day's value win. The week gets the validity
            // with the largest underlying value; for example, days with values 0, 2 and 1 give 2.
            var reasonOfInvalidity = int.MinValue;
            foreach (var evaluatedWorkingDay in evaluatedWorkingDaysOfWeek)
            {
                reasonOfInvalidity = Math.Max(reasonOfInvalidity, (int)evaluatedWorkingDay.Validity);
            }
            return (WorkingDayValidityType)reasonOfInvalidity;
        }

        #endregion Methods
    }
}
