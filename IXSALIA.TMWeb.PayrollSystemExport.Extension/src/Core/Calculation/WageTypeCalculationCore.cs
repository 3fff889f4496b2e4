/*
 * Turns a month of evaluated working days into one value per wage type: a TimeSpan for time span
 * wage types, or a day count as a double for day wage types. Each month method walks the wage
 * type's components in list order. For each component it gets a monthly value from a private
 * per-component method and folds that value into a running result through the component's
 * connector. The per-component methods sum or pick per-day values from the public Map methods,
 * which read one figure from a day's evaluation and return zero for invalid days. The time span
 * and day paths are separate, and each rejects the other's component kind with
 * NotSupportedException.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Calculation;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.PremiumDefinition;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Calculation
{
    /// <summary>
    /// Has no fields, so no state is shared between calls, and the public Map methods can also be
    /// called alone for a single day.
    /// </summary>
    public class WageTypeCalculationCore : IWageTypeCalculationCore
    {
        public WageTypeCalculationCore()
        {
        }

        /// <summary>
        /// Calculates a TimeSpan evaluation (monthly) for a given TimeSpan based wage type.
        /// </summary>
        /// <param name="timeSpanWageType">A TimeSpan based wage type.</param>
        /// <param name="evaluatedWorkingDays">The evaluated working days that shall be used for the evaluation.</param>
        /// <returns>The corresponding TimeSpan monthly evaluation.</returns>
        public EvaluatedTimeSpanWageTypeDto CalculateTimeSpanWageTypeForMonth(
            TimeSpanWageTypeForCalculationDto timeSpanWageType,
            IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays
        )
        {
            // A missing or empty day list yields null rather than a zero result, so callers get no
            // value at all for a month without days; the components are not evaluated in that
            // case.
            if (evaluatedWorkingDays == null || !evaluatedWorkingDays.Any())
                return null;

            // The running result starts at zero. A first component with a connector therefore
            // combines with zero: a first Minus component of 3h gives -3h.
            var evaluationResult = TimeSpan.Zero;

            // A wage type without a component list falls back to an empty sequence and returns a
            // zero value instead of failing.
            var components = timeSpanWageType.Components
                                   ?? Enumerable.Empty<WageTypeCalculationComponentForCalculationDto>();

            foreach (var component in components)
            {
                // Each component is evaluated over the whole month before it is combined, so the
                // connectors work on monthly totals, not on single days.
                var componentEvaluation = CalculateTimeSpanValueForCalculationComponent(component, evaluatedWorkingDays);
                // A component without a connector replaces the running result, which discards
                // everything combined before it. Example: A (no connector, 8h), B (Plus, 2h), C
                // (Max, 12h) gives 8h, then 10h, then 12h; a later component D without a connector
                // and worth 5h would reset the result to 5h.
                if (!component.Connector.HasValue)
                {
                    evaluationResult = componentEvaluation;
                }
                else
                {
                    switch (component.Connector.Value)
                    {
                        case ConnectorType.Plus:
                            evaluationResult += componentEvaluation;
                            break;
                        case ConnectorType.Minus:
                            evaluationResult -= componentEvaluation;
                            break;
                        case ConnectorType.Max:
                            // Max and Min compare the result so far with this component only, so
                            // their effect depends on where they sit in the component order.
                            evaluationResult = TimeSpanUtils.Max(evaluationResult, componentEvaluation);
                            break;
                        case ConnectorType.Min:
                            evaluationResult = TimeSpanUtils.Min(evaluationResult, componentEvaluation);
                            break;
                        default:
                            // Any connector value besides the four handled here stops the whole
                            // wage type calculation with an exception carrying the connector's
                            // name.
                            throw new NotSupportedException("not supported connector type: " +
                                EnumUtils.GetNameOfValue(component.Connector.Value));
                    }
                }
            }

            // The result carries the wage type's Id so the caller can match the value back to its
            // wage type.
            return new EvaluatedTimeSpanWageTypeDto { WageTypeId = timeSpanWageType.Id, Value = evaluationResult };
        }

        /// <summary>
        /// Calculates a specific TimeSpanValue evaluation (monthly) for a given component based on a TimeSpan.
        /// </summary>
        /// <param name="component">A component  TimeSpan value.</param>
        /// <param name="evaluatedWorkingDays">The evaluated working days that shall be used for the evaluation.</param>
        /// <returns>The corresponding TimeSpan monthly evaluation.</returns>
        private TimeSpan CalculateTimeSpanValueForCalculationComponent(
            WageTypeCalculationComponentForCalculationDto component,
            IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays
        )
        {
            CheckUtils.EnsureNotNull(component, evaluatedWorkingDays);

            // An empty list gives zero. This also guards the First() calls below, which would
            // throw on an empty sequence.
            if (evaluatedWorkingDays.Empty())
            {
                return TimeSpan.Zero;
            }

            switch (component.ComponentType)
            {
                case ComponentType.TimeSpanCalculationResult:
                    var timeSpanCalculationResultComponent = component.TimeSpanCalculationResultComponent;
                    // The first-day and last-day account types are balances at a point in time,
                    // not daily amounts, so they read one day instead of summing all days.
                    if (timeSpanCalculationResultComponent.CalculationResultType == TimeSpanCalculationResultType.TimeAccountOfFirstDay)
                    {
                        // The earliest day is found by sorting on Date, so the input order of the
                        // days does not matter.
                        var firstWorkingDay = evaluatedWorkingDays
                            .OrderBy(evaluatedWorkingDay => evaluatedWorkingDay.Date)
                            .First();
                        // If the earliest day is not valid, the mapping returns zero even when
                        // later days are valid.
                        return MapTimeSpanCalculationResultToTimeSpanEvaluation(
                            firstWorkingDay,
                            timeSpanCalculationResultComponent.CalculationResultType
                        );
                    }
                    else if (timeSpanCalculationResultComponent.CalculationResultType == TimeSpanCalculationResultType.TimeAccountOfLastDay)
                    {
                        // Sorting descending and taking the first element picks the latest date.
                        var lastWorkingDay = evaluatedWorkingDays
                            .OrderByDescending(evaluatedWorkingDay => evaluatedWorkingDay.Date)
                            .First();
                        return MapTimeSpanCalculationResultToTimeSpanEvaluation(
                            lastWorkingDay,
                            timeSpanCalculationResultComponent.CalculationResultType
                        );
                    }
                    else
                    {
                        // Every other result type is a per-day amount, so the month value is the
                        // sum over all days. Invalid days add zero to the sum.
                        return evaluatedWorkingDays
                            .Sum(evaluatedWorkingDay =>
                                MapTimeSpanCalculationResultToTimeSpanEvaluation(
                                    evaluatedWorkingDay,
                                    timeSpanCalculationResultComponent.CalculationResultType
                                )
                            );
                    }


                // Credited absence hours of the component's absence cause are summed over all days
                // of the month.
                case ComponentType.AbsenceCause:
                    var absenceCauseComponent = component.AbsenceCauseComponent;
                    return evaluatedWorkingDays
                        .Sum(evaluatedWorkingDay =>
                            MapAbsenceCauseToTimeSpanEvaluation(evaluatedWorkingDay, absenceCauseComponent.AbsenceCauseId)
                        );

                // Unlike the day path, this path passes the component's own evaluation type, so
                // either Premium or PremiumBase can be summed.
                case ComponentType.PremiumDefinition:
                    var premiumDefinitionComponent = component.PremiumDefinitionComponent;
                    return evaluatedWorkingDays
                        .Sum(evaluatedWorkingDay =>
                            MapPremiumDefinitionToTimeSpanEvaluation(
                                evaluatedWorkingDay,
                                premiumDefinitionComponent.PremiumDefinitionId,
                                premiumDefinitionComponent.PremiumDefinitionEvaluationType
                            )
                        );

                case ComponentType.DayCalculationResult:
                    // Day-count results have no TimeSpan meaning. A time span wage type that
                    // contains such a component fails as a whole instead of skipping it.
                    throw new NotSupportedException("cannot evaluate day calculation result for calculation component based on time span");

                default:
                    throw new NotSupportedException($"cannot evaluate component type {component.ComponentType}");
            }
        }

        /// <summary>
        /// Maps a time span calculation result type to a corresponding TimeSpan evaluation of a evaluated working day.
        /// </summary>
        /// <param name="evaluatedWorkingDay">The evaluated working day.</param>
        /// <param name="calculationResultType">The time span calculation result type.</param>
        /// <returns>The corresponding TimeSpan evaluation.</returns>
        public TimeSpan MapTimeSpanCalculationResultToTimeSpanEvaluation(
            EvaluatedWorkingDayDto evaluatedWorkingDay,
            TimeSpanCalculationResultType calculationResultType
        )
        {
            // Every mapping below returns TimeSpan.Zero, the default, for an invalid day. Invalid
            // days therefore never add to sums or show up as a first or last balance.
            CheckUtils.EnsureNotNull(evaluatedWorkingDay, calculationResultType);

            if (!evaluatedWorkingDay.IsValid)
                return default;

            switch (calculationResultType)
            {
                case TimeSpanCalculationResultType.TotalTime:
                    // Most cases read one TimeSpan property of the day's evaluation unchanged;
                    // only the cases with optional sub-objects or extra logic need special
                    // handling.
                    return evaluatedWorkingDay.Evaluation.TotalTime;


                case TimeSpanCalculationResultType.AbsenceTime:
                    return evaluatedWorkingDay.Evaluation.AbsenceTime;

                case TimeSpanCalculationResultType.TotalTimeWithAbsenceTime:
                    return evaluatedWorkingDay.Evaluation.TotalTimeWithAbsenceTime;

                case TimeSpanCalculationResultType.AllocatedTime:
                    return evaluatedWorkingDay.Evaluation.AllocatedTime;

                case TimeSpanCalculationResultType.CarryOverWorkingTime:
                    return evaluatedWorkingDay.Evaluation.CarryOverWorkingTime;

                case TimeSpanCalculationResultType.OfficialAbsenceTime:
                    return evaluatedWorkingDay.Evaluation.TotalOfficialAbsenceTime;

                case TimeSpanCalculationResultType.BookedWorkingDay:
                    return evaluatedWorkingDay.Evaluation.BookedWorkingDay;

                case TimeSpanCalculationResultType.Overtime:
                    return evaluatedWorkingDay.Evaluation.TotalOvertime;

                case TimeSpanCalculationResultType.OvertimeByConsideringAbsence:
                    return evaluatedWorkingDay.Evaluation.TotalOvertimeByConsideringAbsence;

                case TimeSpanCalculationResultType.BookedBreaksTime:
                    return evaluatedWorkingDay.Evaluation.TotalBookedBreaksTime;

                case TimeSpanCalculationResultType.VariableTimeAccountCorrection:
                    return evaluatedWorkingDay.Evaluation.VariableTimeAccountCorrection;

                case TimeSpanCalculationResultType.FixedTimeAccountCorrection:
                    return evaluatedWorkingDay.Evaluation.FixedTimeAccountCorrection;

                case TimeSpanCalculationResultType.AutoVariableTimeAccountCorrection:
                    // The auto correction object may be absent; then the null-conditional access
                    // falls back to zero instead of throwing.
                    return evaluatedWorkingDay.Evaluation.CalculatedAutoFixedAndVariableTimeAccountCorrections?.AutoVariableTimeAccountCorrection ?? TimeSpan.Zero;

                case TimeSpanCalculationResultType.AutoFixedTimeAccountCorrection:
                    return evaluatedWorkingDay.Evaluation.CalculatedAutoFixedAndVariableTimeAccountCorrections?.AutoFixedTimeAccountCorrection ?? TimeSpan.Zero;

                case TimeSpanCalculationResultType.HolidayTimeAccountCorrection:
                    return evaluatedWorkingDay.Evaluation.HolidayTimeAccountCorrection;

                case TimeSpanCalculationResultType.TimeAccountCorrection:
                    return evaluatedWorkingDay.Evaluation.TotalTimeAccountCorrection;

                case TimeSpanCalculationResultType.AutoIncludedOvertimeTimeAccountCorrection:
                    // Same fallback: without a calculated auto-included overtime correction the
                    // day counts as zero.
                    return evaluatedWorkingDay.Evaluation.CalculatedAutoIncludedOvertimeTimeAccountCorrection?.AutoIncludedOvertimeTimeAccountCorrection ?? TimeSpan.Zero;

                case TimeSpanCalculationResultType.OverallPremium:
                    // A day without a premium evaluation contributes zero to both overall premium
                    // figures.
                    return evaluatedWorkingDay.Evaluation.PremiumEvaluation?.OverallPremium ?? TimeSpan.Zero;

                case TimeSpanCalculationResultType.OverallPremiumBase:
                    return evaluatedWorkingDay.Evaluation.PremiumEvaluation?.OverallPremiumBase ?? TimeSpan.Zero;

                case TimeSpanCalculationResultType.MandatoryOvertime:
                    return evaluatedWorkingDay.Evaluation.TotalMandatoryOvertime;

                case TimeSpanCalculationResultType.BookedWorkingTimes:
                    // The day's booked working times are reduced to their total duration, or to
                    // zero when there are no bookings.
                    return evaluatedWorkingDay.Evaluation.BookedWorkingTimes?.TotalDuration ?? TimeSpan.Zero;

                case TimeSpanCalculationResultType.CreditedWorkingTimesOnWorkingDayWithHoliday:
                    // Working time counts only on holidays. The day's TotalTime is returned when
                    // any holiday applies and zero otherwise, including when there is no holiday
                    // evaluation.
                    return evaluatedWorkingDay.Evaluation.HolidayEvaluation?.IsAnyHoliday == true
                        ? evaluatedWorkingDay.Evaluation.TotalTime
                        : TimeSpan.Zero;

                case TimeSpanCalculationResultType.TimeAccountOfFirstDay:
                    // The balance after the day minus that day's change gives the balance before
                    // the day, which is the opening account value of the month. Example: Balance
                    // 10h, BalanceChange 2h gives 8h. A missing value counts as zero.
                    return (evaluatedWorkingDay.Balance ?? TimeSpan.Zero) - (evaluatedWorkingDay.BalanceChange ?? TimeSpan.Zero);

                case TimeSpanCalculationResultType.TimeAccountOfLastDay:
                    // The balance after the latest day is the closing account value of the month.
                    return evaluatedWorkingDay.Balance ?? TimeSpan.Zero;

                default:
                    // New result types must be added here explicitly, or any wage type that uses
                    // them throws.
                    throw new NotSupportedException($"evaluation of time span calculation result type {calculationResultType} is not implemented");
            }
        }

        /// <summary>
        /// Maps a given absence cause to a TimeSpan evaluation of a evaluated working day.
        /// </summary>
        /// <param name="evaluatedWorkingDay">The evaluated working day.</param>
        /// <param name="absenceCauseId">The absence cause id.</param>
        /// <returns>The corresponding TimeSpan evaluation.</returns>
        public TimeSpan MapAbsenceCauseToTimeSpanEvaluation(
            EvaluatedWorkingDayDto evaluatedWorkingDay,
            long absenceCauseId
        )
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDay);

            // Days without an absence evaluation contribute zero instead of failing on the lookup
            // below.
            if (!evaluatedWorkingDay.IsValid || evaluatedWorkingDay.Evaluation?.AbsenceEvaluation == null)
                return default;

            // The dictionary is searched by the key's Id. When no key matches, FirstOrDefault
            // returns the default pair, whose Value is then caught by the check below.
            var evaluatedAbsences = evaluatedWorkingDay.Evaluation.AbsenceEvaluation.EvaluatedAbsencesPerAbsenceCause
                .FirstOrDefault(kvp => kvp.Key.Id == absenceCauseId)
                .Value;

            // A missing or empty absence list for this cause means no credited hours for the day.
            if (evaluatedAbsences == default || evaluatedAbsences.Empty())
                return default;

            // All absences of the cause on the same day are added up. Example: two absences
            // crediting 2h and 1.5h give 3.5h.
            return evaluatedAbsences
                .Sum(evaluatedAbsence => evaluatedAbsence.CreditedHours);
        }

        /// <summary>
        /// Maps a given premium definition to a TimeSpan evaluation of a evaluated working day.
        /// </summary>
        /// <param name="evaluatedWorkingDay">The evaluated working day.</param>
        /// <param name="premiumDefinitionId">The premium definition id.</param>
        /// <param name="evaluationType">The premium definition evaluation type.</param>
        /// <returns>The corresponding TimeSpan evaluation.</returns>
        public TimeSpan MapPremiumDefinitionToTimeSpanEvaluation(
            EvaluatedWorkingDayDto evaluatedWorkingDay,
            long premiumDefinitionId,
            PremiumDefinitionComponentEvaluationType evaluationType
        )
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDay, evaluationType);

            // Days with no premium evaluation contribute zero.
            if (!evaluatedWorkingDay.IsValid || evaluatedWorkingDay.Evaluation?.PremiumEvaluation == null)
                return default;

            // Only the first evaluation with a matching definition id is used; any later entries
            // with the same id are ignored.
            var premiumDefinitionEvaluation = evaluatedWorkingDay.Evaluation.PremiumEvaluation.DefinitionEvaluations
                .FirstOrDefault(definitionEvaluation => definitionEvaluation.PremiumDefinitionId == premiumDefinitionId);

            if (premiumDefinitionEvaluation == null)
                return default;

            // The evaluation type chooses between the premium amount and the base it was
            // calculated on.
            switch (evaluationType)
            {
                case PremiumDefinitionComponentEvaluationType.Premium:
                    return premiumDefinitionEvaluation.Premium;
                case PremiumDefinitionComponentEvaluationType.PremiumBase:
                    return premiumDefinitionEvaluation.PremiumBase;
                default:
                    throw new NotSupportedException($"not supported {nameof(PremiumDefinitionComponentEvaluationType)} {evaluationType}");
            }
        }

        /// <summary>
        /// Calculates a Day evaluation (monthly) for a given Day based wage type.
        /// </summary>
        /// <param name="dayWageTypeForCalculation">A Day based wage type.</param>
        /// <param name="evaluatedWorkingDays">The evaluated working days that shall be used for the evaluation.</param>
        /// <returns>The corresponding Day monthly evaluation.</returns>
        public EvaluatedDayWageTypeDto CalculateDayWageTypeForMonth(
            DayWageTypeForCalculationDto dayWageTypeForCalculation,
            IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays
        )
        {
            // The day path applies the same connector folding as the time span path, but over
            // doubles, with Math.Max and Math.Min.
            CheckUtils.EnsureNotNull(dayWageTypeForCalculation, evaluatedWorkingDays);

            // Like the time span path, an empty month yields null instead of a zero result.
            if (evaluatedWorkingDays == null || !evaluatedWorkingDays.Any())
                return null;

            // Start value zero, so a first component with a connector is combined with zero.
            var evaluationResult = 0d;

            var components = dayWageTypeForCalculation.Components
                                   ?? Enumerable.Empty<WageTypeCalculationComponentForCalculationDto>();

            foreach (var component in components)
            {
                var componentEvaluation = CalculateDayValueForCalculationComponent(component, evaluatedWorkingDays);
                // A component without a connector overwrites the day count built so far. Example:
                // A (no connector, 20), B (Minus, 2), C (Min, 15) gives 20, 18, then 15.
                if (!component.Connector.HasValue)
                {
                    evaluationResult = componentEvaluation;
                }
                else
                {
                    switch (component.Connector.Value)
                    {
                        case ConnectorType.Plus:
                            evaluationResult += componentEvaluation;
                            break;
                        case ConnectorType.Minus:
                            evaluationResult -= componentEvaluation;
                            break;
                        case ConnectorType.Max:
                            evaluationResult = Math.Max(evaluationResult, componentEvaluation);
                            break;
                        case ConnectorType.Min:
                            evaluationResult = Math.Min(evaluationResult, componentEvaluation);
                            break;
                        default:
                            throw new NotSupportedException("not supported connector type: " +
                                EnumUtils.GetNameOfValue(component.Connector.Value));
                    }
                }
            }

            return new EvaluatedDayWageTypeDto { WageTypeId = dayWageTypeForCalculation.Id, Value = evaluationResult };
        }

        /// <summary>
        /// Calculates a specific DayValue evaluation (monthly) for a given component based on a Day.
        /// </summary>
        /// <param name="component">A component  Day value.</param>
        /// <param name="evaluatedWorkingDays">The evaluated working days that shall be used for the evaluation.</param>
        /// <returns>The corresponding Day monthly evaluation.</returns>
        private double CalculateDayValueForCalculationComponent(
            WageTypeCalculationComponentForCalculationDto component,
            IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays
        )
        {
            // Unlike the time span path, there is no first-day or last-day case here, so every
            // supported component is a plain sum over all days.
            CheckUtils.EnsureNotNull(component, evaluatedWorkingDays);

            switch (component.ComponentType)
            {
                case ComponentType.DayCalculationResult:
                    var dayCalculationResultComponent = component.DayCalculationResultComponent;
                    // Each day maps to a day amount, usually 0 or 1 and sometimes a fraction taken
                    // from an appraisal, and the month value is their sum.
                    return evaluatedWorkingDays
                        .Sum(evaluatedWorkingDay =>
                            MapDayCalculationResultToDayEvaluation(
                                evaluatedWorkingDay,
                                dayCalculationResultComponent.CalculationResultType
                            )
                        );

                case ComponentType.AbsenceCause:
                    var absenceCauseComponent = component.AbsenceCauseComponent;
                    // Each day adds 0, 0.5 or 1 for the absence cause, so the sum is a count of
                    // absence days.
                    return evaluatedWorkingDays
                        .Sum(evaluatedWorkingDay =>
                            MapAbsenceCauseToDayEvaluation(evaluatedWorkingDay, absenceCauseComponent.AbsenceCauseId)
                        );

                case ComponentType.PremiumDefinition:
                    var premiumDefinitionComponent = component.PremiumDefinitionComponent;
                    // The day path always passes Premium. The component's own evaluation type is
                    // not read, so PremiumBase cannot be selected for day wage types.
                    return evaluatedWorkingDays
                        .Sum(evaluatedWorkingDay =>
                            MapPremiumDefinitionToDayEvaluation(
                                evaluatedWorkingDay,
                                premiumDefinitionComponent.PremiumDefinitionId,
                                PremiumDefinitionComponentEvaluationType.Premium
                            )
                        );

                case ComponentType.TimeSpanCalculationResult:
                    // A time span result has no day meaning, so such a component makes the day
                    // wage type fail as a whole.
                    throw new NotSupportedException("cannot evaluate time span calculation result for calculation component based on days");

                default:
                    throw new NotSupportedException($"cannot evaluate component type {component.ComponentType}");
            }
        }

        /// <summary>
        /// Maps a Day calculation result type to a corresponding Day evaluation of a evaluated working day.
        /// </summary>
        /// <param name="evaluatedWorkingDay">The evaluated working day.</param>
        /// <param name="calculationResultType">The Day calculation result type.</param>
        /// <returns>The corresponding Day evaluation.</returns>
        public double MapDayCalculationResultToDayEvaluation(
            EvaluatedWorkingDayDto evaluatedWorkingDay,
            DayCalculationResultType calculationResultType
        )
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDay);

            // Invalid days count as zero days for every result type.
            if (!evaluatedWorkingDay.IsValid)
                return 0;

            switch (calculationResultType)
            {
                case DayCalculationResultType.OfficialAbsenceDays:
                    // A time amount turns into a 0/1 flag: any positive official absence time
                    // makes the day count as one full day.
                    return GetDayEvaluationFromTimeSpan(evaluatedWorkingDay.Evaluation.TotalOfficialAbsenceTime);

                case DayCalculationResultType.OvertimeDays:
                    // Any positive overtime, even a few minutes, counts the day once; zero or
                    // negative overtime counts nothing.
                    return GetDayEvaluationFromTimeSpan(evaluatedWorkingDay.Evaluation.TotalOvertime);

                case DayCalculationResultType.WorkingDaysWithMandatoryOvertime:
                    return GetDayEvaluationFromTimeSpan(evaluatedWorkingDay.Evaluation.TotalMandatoryOvertime);

                case DayCalculationResultType.AllocatedWorkingDays:
                    // Appraisal values are already expressed in days and are returned as they are,
                    // not reduced to 0/1.
                    return evaluatedWorkingDay.Evaluation.AllocatedWorkingDayAppraisalInDays;

                case DayCalculationResultType.WorkedDays:
                    return evaluatedWorkingDay.Evaluation.WorkedDayAppraisalInDays;

                case DayCalculationResultType.AllocatedWorkingDaysWithoutTimeBooking:
                    return evaluatedWorkingDay.Evaluation.AllocatedWorkingDaysWithoutTimeBookingAppraisalInDays;

                case DayCalculationResultType.WorkingDayHolidayAppraisals:
                    // When there is no holiday evaluation, the day contributes zero holiday
                    // appraisal.
                    return evaluatedWorkingDay.Evaluation.HolidayEvaluation?.GetAppraisalInDays() ?? 0;

                case DayCalculationResultType.IsHoliday:
                    // A missing holiday evaluation, or IsAnyHoliday not being true, gives 0; only
                    // a confirmed holiday gives 1.
                    return evaluatedWorkingDay.Evaluation.HolidayEvaluation?.IsAnyHoliday != true
                        ? 0
                        : 1;

                case DayCalculationResultType.HolidayWithCreditedWorkingTimes:
                    // Only a false value gives 0; any other value counts the day as 1.
                    return evaluatedWorkingDay.Evaluation.IsHolidayWithCreditedWorkingTimes == false
                        ? 0
                        : 1;

                case DayCalculationResultType.WorkingDaysFlippingHolidays:
                    // The null-coalescing operator binds tighter than the conditional, so this
                    // reads as: no working-day appraisal gives 0, otherwise the holiday appraisal,
                    // or 0 when there is no holiday evaluation.
                    return evaluatedWorkingDay.Evaluation.AllocatedWorkingDayAppraisalWithoutHolidays == AllocatedWorkingDayAppraisalType.None
                        ? 0
                        : evaluatedWorkingDay.Evaluation.HolidayEvaluation?.GetAppraisalInDays() ?? 0;

                case DayCalculationResultType.IsWorkingDayFlippingHoliday:
                    // A holiday counts only on a day that would have been an allocated working day
                    // without holidays, so holidays on non-working days are not counted.
                    if (evaluatedWorkingDay.Evaluation.AllocatedWorkingDayAppraisalWithoutHolidays == AllocatedWorkingDayAppraisalType.None)
                    {
                        return 0;
                    }
                    else
                    {
                        // The 0/1 counterpart of the case above: 1 only for a confirmed holiday on
                        // such a working day.
                        return evaluatedWorkingDay.Evaluation.HolidayEvaluation?.IsAnyHoliday != true
                            ? 0
                            : 1;
                    }

                default:
                    throw new NotSupportedException($"evaluation of day calculation result type {calculationResultType} is not implemented");
            }
        }

        /// <summary>
        /// Maps a given absence cause to a Day evaluation of a evaluated working day.
        /// </summary>
        /// <param name="evaluatedWorkingDay">The evaluated working day.</param>
        /// <param name="absenceCauseId">The absence cause id.</param>
        /// <returns>The corresponding Day evaluation.</returns>
        public double MapAbsenceCauseToDayEvaluation(
            EvaluatedWorkingDayDto evaluatedWorkingDay,
            long absenceCauseId
        )
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDay);

            // Days without an absence evaluation count as zero absence days.
            if (!evaluatedWorkingDay.IsValid || evaluatedWorkingDay.Evaluation?.AbsenceEvaluation == null)
                return 0;

            // The cause is looked up by the key's Id. An unmatched id returns the default pair,
            // whose Value is tested next.
            var absenceDayEvaluationResults = evaluatedWorkingDay.Evaluation.AbsenceEvaluation.AbsenceDayEvaluationsPerAbsenceCause
                .FirstOrDefault(kvp => kvp.Key.Id == absenceCauseId)
                .Value;

            if (absenceDayEvaluationResults == null)
                return 0;

            // The count decides the day fraction: none gives 0, a single entry depends on its
            // type, and several entries give 1.
            var count = absenceDayEvaluationResults.Count();
            if (count == 0)
                return 0d;

            if (count == 1)
            {
                // if only one absence, check if full or half day
                var absenceDayEvaluationResult = absenceDayEvaluationResults.Single();
                // A single absence yields 1 for a full day or 0.5 for a half day; any other type
                // throws.
                switch (absenceDayEvaluationResults.Single())
                {
                    case AbsenceDayEvaluationResultType.Full:
                        return 1;
                    case AbsenceDayEvaluationResultType.Half:
                        return 0.5;
                    default:
                        throw new NotSupportedException($"not implemented for {nameof(AbsenceDayEvaluationResultType)} {absenceDayEvaluationResult}");
                }
            }

            // more than one absence = full absence day
            return 1;
        }

        /// <summary>
        /// Maps a given premium definition to a Day evaluation of a evaluated working day.
        /// </summary>
        /// <param name="evaluatedWorkingDay">The evaluated working day.</param>
        /// <param name="premiumDefinitionId">The premium definition id.</param>
        /// <param name="evaluationType">The premium definition evaluation type.</param>
        /// <returns>The corresponding Day evaluation.</returns>
        public double MapPremiumDefinitionToDayEvaluation(
            EvaluatedWorkingDayDto evaluatedWorkingDay,
            long premiumDefinitionId,
            PremiumDefinitionComponentEvaluationType evaluationType
        )
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDay);

            // Days with no premium evaluation count zero.
            if (!evaluatedWorkingDay.IsValid || evaluatedWorkingDay.Evaluation?.PremiumEvaluation == null)
                return 0;

            // As in the time span mapping, only the first evaluation with a matching definition id
            // is considered.
            var premiumDefinitionEvaluation = evaluatedWorkingDay.Evaluation.PremiumEvaluation.DefinitionEvaluations
                .FirstOrDefault(definitionEvaluation => definitionEvaluation.PremiumDefinitionId == premiumDefinitionId);

            if (premiumDefinitionEvaluation == null)
                return 0;

            // The premium is reduced to a flag: any non-default premium, including a negative one,
            // counts the day as 1.
            return premiumDefinitionEvaluation.Premium != default ? 1 : 0;
        }

        /// <summary>
        /// Turns a time amount into a day flag: strictly positive gives 1, and zero or negative
        /// gives 0. Example: 0:30 gives 1, -1:00 gives 0.
        /// </summary>
        private double GetDayEvaluationFromTimeSpan(TimeSpan timeSpan) =>
            timeSpan > TimeSpan.Zero ? 1 : 0;
    }
}
