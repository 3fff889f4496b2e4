/*
 * Evaluates the absences of one staff member on one working day. It first drops absences that do
 * not apply, given the day's holiday and working-day status. It then orders the rest so that
 * absences crediting the remaining allocated time come last, and classifies each one as a full or
 * half day. Credited time is computed for each absence and summed as it goes, so remaining-time
 * absences see what earlier absences have already covered. Finally, it decides whether the day
 * counts as covered by absences. The class holds no state, so each call depends only on its
 * arguments.
 */
namespace IXSALIA.TMWeb.TMWebCore.Absence.Evaluation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence.Evaluation;
    using IXSALIA.TMWeb.TMWebModel;
    using IXSALIA.TMWeb.TMWebModel.Absence;
    using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
    using IXSALIA.TMWeb.TMWebModel.Holiday;

    /// <summary>
    /// Provides methods for evaluating absences.
    /// </summary>
    public class AbsenceEvaluationCore : IAbsenceEvaluationCore
    {
        /// <inheritdoc/>
        public AbsenceEvaluationOfWorkingDayDto GetEvaluatedAbsencesForWorkingDay(AbsenceEvaluationCalculationBaseDto calculationBase, bool isConsideringInformativeAbsences = true)
        {
            CheckUtils.EnsureNotNull(calculationBase);

            // Working-day-only absences are removed here when the day is not a working day or has
            // a full holiday, so they never reach classification.
            var relevantAbsences = this.FilterForRelevantAbsences(calculationBase.Absences, calculationBase.HolidayEvaluation, calculationBase.IsDaySeenAsWorkingDay);
            // Absences of the remaining-time type must come after all others, because their credit
            // is computed from the running sum of the absences before them.
            var orderedAbsences = OrderAbsencesOnTheBasisOfEvaluationDependence(relevantAbsences);
            // True when more than one relevant absence remains, and passed on as the flag that
            // other absences exist. Informational absences count here even if they are skipped
            // below, so one informational absence plus one ordinary absence can turn an automatic
            // full day into a half day.
            var isUniqueAbsenceDay = relevantAbsences.Count() > 1;

            var creditedHoursDueToRelevantAbsences = TimeSpan.Zero;
            var evaluatedAbsencesDto = new List<EvaluatedAbsenceDto>();
            foreach (var absence in orderedAbsences)
            {
                // Informational absences are credited zero anyway, so skipping them only removes
                // them from the result list and from the coverage check.
                if (!isConsideringInformativeAbsences && (absence.AbsenceCause?.IsOnlyInformational ?? false))
                    continue;

                var dayEvaluationOfAbsence = this.CalculateAbsenceDayEvaluationResultType(absence, calculationBase.IsDaySeenAsWorkingDay, calculationBase.AreTimeBookingsAvailableOnWorkingDay, calculationBase.HolidayEvaluation, isUniqueAbsenceDay);
                var creditedHoursForAbsence = this.CalculateCreditedTimeOfAbsence(absence, dayEvaluationOfAbsence, calculationBase.EvaluatedAllocatedTime, calculationBase.ConfiguredAllocatedTime, calculationBase.TotalTime, calculationBase.CreditedTimeForAbsencesAndHolidays, creditedHoursDueToRelevantAbsences);
                creditedHoursDueToRelevantAbsences += creditedHoursForAbsence;

                var evaluatedAbsenceDto = new EvaluatedAbsenceDto
                {
                    StaffId = calculationBase.StaffId,
                    WorkingDay = calculationBase.WorkingDay,
                    Absence = absence,
                    DayEvaluation = dayEvaluationOfAbsence,
                    CreditedHours = creditedHoursForAbsence,
                };

                evaluatedAbsencesDto.Add(evaluatedAbsenceDto);
            }

            // The day is covered if any absence is a full-day absence, or if the summed credit
            // reaches the evaluated allocated time, or if notional credit for informational
            // absences reaches it. The Any check keeps an empty list from counting as covered when
            // the evaluated allocated time is zero. For example, with configured and evaluated
            // time both 8h, one informational Half absence gives 4h and the day is not covered,
            // while a Full one gives 8h and the day is covered.
            var isDayCoveredByAbsences = evaluatedAbsencesDto.Any(absence => absence.IsFullDayAbsence)
                                         || (evaluatedAbsencesDto.Any()
                                             && evaluatedAbsencesDto.Sum(x => x.CreditedHours) >= calculationBase.EvaluatedAllocatedTime)
                                         || (evaluatedAbsencesDto.Any(x => x.Absence.AbsenceCause?.IsOnlyInformational ?? false)
                                             && evaluatedAbsencesDto.Sum(x => x.Absence.AbsenceCause?.IsOnlyInformational ?? false ? this.CalculateFakeCreditedTimeForInformationalAbsence(x, calculationBase.ConfiguredAllocatedTime) : x.CreditedHours) >= calculationBase.EvaluatedAllocatedTime);

            return new AbsenceEvaluationOfWorkingDayDto(calculationBase.StaffId, calculationBase.WorkingDay, evaluatedAbsencesDto, isDayCoveredByAbsences);
        }

        /// <summary>
        /// Gives an informational absence, which is credited zero, the credit it would have had:
        /// the configured allocated time for Full and for any other result, or half of it, rounded
        /// up, for Half.
        /// </summary>
        private TimeSpan CalculateFakeCreditedTimeForInformationalAbsence(EvaluatedAbsenceDto evaluatedAbsenceDto, TimeSpan configuredAllocatedTime)
        {
            return evaluatedAbsenceDto.DayEvaluation switch
            {
                AbsenceDayEvaluationResultType.Full => configuredAllocatedTime,
                AbsenceDayEvaluationResultType.Half => this.HalveAllocatedTime(configuredAllocatedTime),
                _ => configuredAllocatedTime
            };
        }

        /// <summary>
        /// Filters the provided absences for relevant absences.
        /// </summary>
        /// <param name="absences">The absences to filter.</param>
        /// <param name="holidayEvaluation">The holiday evaluation.</param>
        /// <param name="isDaySeenAsWorkingDay">Whether the day is considered a working day.</param>
        /// <returns>The filtered list of relevant absences.</returns>
        public IEnumerable<AbsenceDto> FilterForRelevantAbsences(IEnumerable<AbsenceDto> absences, HolidayEvaluationDto holidayEvaluation, bool isDaySeenAsWorkingDay)
        {
            // The holiday evaluation is needed even for absences that are not restricted, since it
            // is checked in the filter.
            CheckUtils.EnsureNotNull(absences, holidayEvaluation);

            // Absences not restricted to working days are always kept. Restricted ones are kept
            // only on a working day that has no full holiday appraisal: on a working day with a
            // half holiday a restricted absence stays, but with a full holiday, or on a
            // non-working day, it is dropped.
            return absences.Where(x =>
                (!(x.IsOnlyValidAtWorkingDays && isDaySeenAsWorkingDay) || !holidayEvaluation.Any(holiday => holiday == HolidayAppraisal.Full))
                && (!x.IsOnlyValidAtWorkingDays || isDaySeenAsWorkingDay != false)).ToList();
        }

        /// <summary>
        /// Orders absences based on the evaluation dependence.
        /// </summary>
        /// <param name="absences">The absences to be ordered.</param>
        /// <returns>The ordered list of absences.</returns>
        private IEnumerable<AbsenceDto> OrderAbsencesOnTheBasisOfEvaluationDependence(IEnumerable<AbsenceDto> absences)
        {
            CheckUtils.EnsureNotNull(absences);

            // Both Where calls keep the input order inside each group, so the order among
            // non-remaining absences is preserved.
            var withoutCalculationForAbsenceDuration = absences.Where(x => x.CalculationTypeForAbsenceDuration != CalculationForAbsenceDurationType.RemainingAllocatedTime);
            var withCalculationForAbsenceDurationOnDaysContingent = absences.Where(x => x.CalculationTypeForAbsenceDuration == CalculationForAbsenceDurationType.RemainingAllocatedTime);

            // Materialized so that the caller's single foreach does not run the two filters again.
            return withoutCalculationForAbsenceDuration.Concat(withCalculationForAbsenceDurationOnDaysContingent).ToList();
        }

        /// <summary>
        /// Calculates the evaluation result of an absence.
        /// </summary>
        /// <param name="absenceToEvaluate">The absence to be evaluated.</param>
        /// <param name="isDaySeenAsWorkingDay">Specifies whether the day is considered a working day.</param>
        /// <param name="areTimeBookingsAvailableOnWorkingDay">Specifies whether time bookings are available on the working day.</param>
        /// <param name="holidayEvaluation">The holiday evaluation.</param>
        /// <param name="areOtherAbsencesAvailableForWorkingDay">Specifies whether other absences are available for the working day.</param>
        /// <returns>The evaluation result of the absence.</returns>
        public AbsenceDayEvaluationResultType CalculateAbsenceDayEvaluationResultType(AbsenceDto absenceToEvaluate, bool isDaySeenAsWorkingDay, bool areTimeBookingsAvailableOnWorkingDay, HolidayEvaluationDto holidayEvaluation, bool areOtherAbsencesAvailableForWorkingDay)
        {
            CheckUtils.EnsureNotNull(absenceToEvaluate, holidayEvaluation);

            // Full and Half are taken as configured, and only the automatic type looks at the
            // day's circumstances.
            switch (absenceToEvaluate.DayEvaluation)
            {
                case AbsenceDayEvaluationType.Full:
                    return AbsenceDayEvaluationResultType.Full;
                case AbsenceDayEvaluationType.Half:
                    return AbsenceDayEvaluationResultType.Half;
                // Any holiday appraisal at all, full or half, counts as a holiday here.
                case AbsenceDayEvaluationType.AutoFullOrHalf:
                    var isHolidayOnWorkingDay = holidayEvaluation.Any();

                    bool isConditionForAbsenceOnDaysContingentDependentOnOtherAbsencesFulfilled = isDaySeenAsWorkingDay && !isHolidayOnWorkingDay && areOtherAbsencesAvailableForWorkingDay;
                    bool isConditionForAbsenceOnDaysContingentDependentOnTimeBookingsFulfilled = isDaySeenAsWorkingDay && !isHolidayOnWorkingDay && areTimeBookingsAvailableOnWorkingDay;
                    // Unlike the two conditions above, this one requires a half holiday instead of
                    // excluding holidays, so a restricted absence on a working day with a half
                    // holiday becomes Half even without bookings or other absences.
                    bool isConditionForAbsenceOnDaysContingentDependentOnIntradayHolidaysFulfilled = absenceToEvaluate.IsOnlyValidAtWorkingDays && isDaySeenAsWorkingDay && holidayEvaluation.Contains(HolidayAppraisal.Half);

                    // For example, on a working day without a holiday but with time bookings, the
                    // result is Half; on a non-working day, all three conditions fail and the
                    // result is Full.
                    return isConditionForAbsenceOnDaysContingentDependentOnOtherAbsencesFulfilled
                           || isConditionForAbsenceOnDaysContingentDependentOnTimeBookingsFulfilled
                           || isConditionForAbsenceOnDaysContingentDependentOnIntradayHolidaysFulfilled
                        ? AbsenceDayEvaluationResultType.Half
                        : AbsenceDayEvaluationResultType.Full;
                // Any unlisted evaluation type is treated as a full day.
                default:
                    return AbsenceDayEvaluationResultType.Full;
            }
        }

        /// <summary>
        /// Calculates the credited time of an absence.
        /// </summary>
        /// <param name="absence">The absence to calculate the time for.</param>
        /// <param name="dayEvaluationOfAbsence">The evaluation result of the absence.</param>
        /// <param name="evaluatedAllocatedTime">The evaluated allocated time.</param>
        /// <param name="configuredAllocatedTime">The configured allocated time.</param>
        /// <param name="totalTime">The total time.</param>
        /// <param name="creditedTimeForAbsencesAndHolidays">time that should be credited for absences and holidays</param>
        /// <param name="creditedHoursDueToOtherAbsences">The hours already credited due to other absences.</param>
        /// <returns>The calculated credited time.</returns>
        public TimeSpan CalculateCreditedTimeOfAbsence(AbsenceDto absence, AbsenceDayEvaluationResultType dayEvaluationOfAbsence, TimeSpan evaluatedAllocatedTime, TimeSpan configuredAllocatedTime, TimeSpan totalTime, TimeSpan? creditedTimeForAbsencesAndHolidays, TimeSpan creditedHoursDueToOtherAbsences)
        {
            CheckUtils.EnsureNotNull(absence);

            // Informational absences credit nothing, whatever their duration type, and this check
            // runs before the duration type is examined.
            if (absence.AbsenceCause?.IsOnlyInformational ?? false)
            {
                return TimeSpan.Zero;
            }

            switch (absence.CalculationTypeForAbsenceDuration)
            {
                case CalculationForAbsenceDurationType.CustomValue:
                    // A negative fixed value is clamped to zero, so a custom absence never reduces
                    // credit.
                    return TimeSpanUtils.Max(absence.FixedDurationValue.Value, TimeSpan.Zero);
                case CalculationForAbsenceDurationType.AutoFullOrHalfAllocatedTime:
                {
                    TimeSpan allocatedTime;

                    // Falls back to the given credited time only when the configured time is
                    // exactly zero; for example, with 0 configured and 7h30 given, Full credits
                    // 7h30 and Half credits 3h45.
                    if (configuredAllocatedTime.Equals(TimeSpan.Zero) && creditedTimeForAbsencesAndHolidays.HasValue)
                    {
                        allocatedTime = creditedTimeForAbsencesAndHolidays.Value;
                    }
                    else
                    {
                        allocatedTime = configuredAllocatedTime;
                    }

                    switch (dayEvaluationOfAbsence)
                    {
                        case AbsenceDayEvaluationResultType.Full:
                            return allocatedTime;
                        case AbsenceDayEvaluationResultType.Half:
                            return this.HalveAllocatedTime(allocatedTime);
                        default:
                            // Result types other than Full and Half credit nothing for this
                            // duration type.
                            return TimeSpan.Zero;
                    }
                }
                case CalculationForAbsenceDurationType.RemainingAllocatedTime:
                    // Credits what is still missing after worked time and earlier absences,
                    // floored at zero: for 8h evaluated, 5h worked and 2h already credited, it
                    // credits 1h; with 4h already credited, it credits zero.
                    return TimeSpanUtils.Max(evaluatedAllocatedTime - totalTime - creditedHoursDueToOtherAbsences, TimeSpan.Zero);
                default:
                    return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Halves the allocated time.
        /// </summary>
        /// <param name="allocatedTime">The allocated time.</param>
        /// <returns>The halved allocated time.</returns>
        private TimeSpan HalveAllocatedTime(TimeSpan allocatedTime)
        {
            // Halving in floating point and rounding up means an odd tick count is rounded up
            // rather than down, so 15 ticks become 8.
            return ((long)Math.Ceiling(allocatedTime.Ticks / 2d)).ToTimeSpan();
        }
    }
}
