/*
 * Works out, for one calculation base, how long each configured premium is worth. A premium is its
 * base duration multiplied by a factor and rounded. Holiday premiums are evaluated first.
 * Period-dependent and working-day total-time premiums come next, and either can first subtract
 * the holiday premium bases. Overtime premiums come last and may subtract both the holiday and the
 * period-dependent bases, so the order of the calls in CalculateEvaluatedPremiums matters.
 * Overtime and working-day total-time premiums are converted into time-span-based definitions and
 * share CalculateTimeSpanBasedPremium. The class holds no instance state; the only shared value is
 * the static anchor date used to turn durations into time frames.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium;
using IXSALIA.TMWeb.TMWebModel.Premium.Calculation;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium.Holiday.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent;
using IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime;
using IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime.Evaluation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebPremium.Extension.Core
{
    /// <summary>
    /// Diese Klasse wird bei der Berechnung von Zuschlägen innerhalb des Rahmenwerks verwendet. Sie
    /// setzt den der Zuschlagsdatenbank zugrunde liegenden Algorithmus um. Diese Implementierung kann durch eigene
    /// Implementierungen ausgetauscht werden.
    /// </summary>
    public class PremiumCalculationCore : IPremiumCalculationCore
    {
        /// <summary>
        /// Fixed anchor for time frames. GetRelevantTimeSpanOfConfiguration builds both frames it
        /// intersects from this same instant, so only their offsets from it affect the overlap.
        /// </summary>
        private static readonly DateTime baseDateTime = new DateTime(2000, 1, 1);

        #region IPremiumCalculationCore Members

        /// <summary>
        /// Diese Methode verechnet die Zuschlagsdauer anhand der Zuschlagsgrundlage und des Prozentsatzes.
        /// </summary>
        /// <param name="premiumBase">Die Zuschlagsgrundlage.</param>
        /// <param name="percentalPremium">Der Prozentsatz.</param>
        /// <returns>Die berechnete Zuschlagsdauer.</returns>
        public TimeSpan CalculatePremium(TimeSpan premiumBase, double percentalPremium)
        {
            // guard
            if (premiumBase < TimeSpan.Zero)
            {
                // A zero base is allowed and gives a zero premium; only negative durations are
                // rejected.
                throw new ArgumentException(string.Format("the premium base must not be negative ({0})", premiumBase));
            }

            // guard
            if (percentalPremium < 0)
            {
                // A zero factor is allowed and yields a zero premium; negative factors are
                // rejected so a premium can never reduce time.
                throw new ArgumentException(string.Format("the percental premium must not be negative ({0})", percentalPremium));
            }

            // The factor is applied as passed, with no division by 100. For example, a 2 hour base
            // with a factor of 0.25 gives 30 minutes before rounding.
            TimeSpan calculatedPremium = premiumBase.Multiply(percentalPremium);
            // The premium is rounded only after multiplying, so rounding happens once per call.
            // Callers sum these rounded values per configuration or per holiday.
            return calculatedPremium.Round();
        }

        /// <summary>
        /// Diese Methode bestimmt die Zuschlagsgrundlage, indem eine Anpassung auf die Vorgrundlage angewendet wird.
        /// </summary>
        /// <param name="premiumBaseBeforeAdjustment">Die Vorgrundlage.</param>
        /// <param name="totalAdjustment">Die Anpassung.</param>
        /// <returns>Die bestimmte Zuschlagsgrundlage.</returns>
        public TimeSpan CalculatePremiumBase(TimeSpan premiumBaseBeforeAdjustment, TimeSpan totalAdjustment)
        {
            // Adjustments are usually negative, so the sum is clamped at zero. For example, a 3
            // hour base with a -4 hour adjustment gives -1 hour, which becomes zero.
            return (premiumBaseBeforeAdjustment + totalAdjustment).Max(TimeSpan.Zero);
        }

        /// <summary>
        /// Diese Methode passt die Zuschlagsgrundlage auf die bereits ausgewerteten Zuschlagsgrundlagen an.
        /// </summary>
        /// <param name="premiumBase">Die Zuschlagsgrundlage.</param>
        /// <param name="previousPremiumEvaluations">Alle vorherigen Zuschlagsgrundlagen.</param>
        /// <returns>Die angepasste Zuschlagsgrundlage.</returns>
        /// <exception cref="T:System.ArgumentNullException">Es wurden null Argumente übergeben.</exception>
        private TimeSpan AdjustPremiumBaseToPreviouslyEvaluatedPremiums(TimeSpan premiumBase, IEnumerable<PremiumDefinitionEvaluationDto> previousPremiumEvaluations)
        {
            // Callers pass either the holiday or the period-dependent evaluations here, so null
            // input fails instead of being treated as empty.
            CheckUtils.EnsureNotNull(previousPremiumEvaluations);

            // Adds up the adjusted base (PremiumBase) of every earlier evaluation, not their
            // premiums and not their bases before adjustment.
            TimeSpan sumOfPreviousPremiumBases = previousPremiumEvaluations.Sum(x => x.PremiumBase);
            // Subtracts and clamps at zero. For example, a 5 hour base with earlier bases of 2 and
            // 1.5 hours gives 1.5 hours, and earlier bases totalling 6 hours give zero.
            return (premiumBase - sumOfPreviousPremiumBases).Max(TimeSpan.Zero);
        }

        /// <summary>
        /// Setzt eine definierte zeitspannenbasierte Zuschlagsdefinition unter Berücksichtigung der relevanten Konfigurationen
        /// und der Absenzzeit in eine Auswertung um.
        /// </summary>
        /// <param name="definedTimeSpanBasedPremium">Die definierte zeitspannenbasierte Zuschlagsdefinition.</param>
        /// <param name="dayOfWeek">Der Wochentag.</param>
        /// <param name="timeSpan">Die Zeitspanne.</param>
        /// <param name="totalTimeWithAbsenceTime">Zeit mit Absenz.</param>
        /// <param name="restrictPremiumBasesToCreditedWorkingTime">Flag, ob die Zuschlagsgrundlagen auf die angerechnete Arbeitszeit begrenzt werden sollen.</param>
        /// <returns>Die berechnete Auswertung.</returns>
        public PremiumDefinitionEvaluationDto CalculateTimeSpanBasedPremium(DefinedTimeSpanBasedPremiumDto definedTimeSpanBasedPremium, DayOfWeek dayOfWeek, TimeSpan timeSpan, TimeSpan totalTimeWithAbsenceTime, bool restrictPremiumBasesToCreditedWorkingTime)
        {
            // The definition must be present; the configuration lookup below still tolerates a
            // null Configurations list.
            CheckUtils.EnsureNotNull(definedTimeSpanBasedPremium);

            // Negative spans are rejected. For overtime and working-day total-time premiums whose
            // base is not first clamped by a reducing step, a negative input value therefore
            // throws here.
            if (timeSpan < TimeSpan.Zero)
            {
                throw new ArgumentException(string.Format("the time span must not be negative ({0})", timeSpan));
            }

            // Only configurations assigned to this weekday take part. If none match, the loop
            // below does not run and the evaluation carries the definition's id with all durations
            // zero.
            IEnumerable<DefinedTimeSpanBasedPremiumConfigurationDto> relevantConfigs =
                GetRelevantTimeSpanBasedPremiumConfigurationsOfTimeSpanBasedPremium(definedTimeSpanBasedPremium, dayOfWeek);

            // These accumulators sum the contribution of every matching configuration into the
            // single evaluation returned below.
            TimeSpan overallPremiumBaseBeforeAdjustment = TimeSpan.Zero;
            TimeSpan overallTotalAdjustment = TimeSpan.Zero;
            TimeSpan overallPremiumBase = TimeSpan.Zero;
            TimeSpan overallPremium = TimeSpan.Zero;
            IList<PremiumBaseAdjustmentDto> overallAdjustments = new List<PremiumBaseAdjustmentDto>();


            // Each matching configuration is evaluated on its own. Two matching configurations
            // without an overtime range each count the whole span, so the overall base can be
            // larger than the span passed in.
            foreach (DefinedTimeSpanBasedPremiumConfigurationDto relevantConfig in relevantConfigs)
            {
                // With an overtime range, only the part of the span that falls inside the range
                // counts. Otherwise the whole span counts.
                TimeSpan relevantTimeSpan = relevantConfig.IsOvertimeRangeSet ? GetRelevantTimeSpanOfConfiguration(timeSpan, relevantConfig) : timeSpan;
                IList<PremiumBaseAdjustmentDto> adjustments = new List<PremiumBaseAdjustmentDto>();

                // calculate total adjustment
                PremiumBaseAdjustmentDto totalTimeAdjustment = CalculateAdjustmentForRestrictionToTotalTime(relevantTimeSpan, totalTimeWithAbsenceTime, restrictPremiumBasesToCreditedWorkingTime);
                // A null adjustment means either that the restriction is switched off or that the
                // span does not exceed the total time with absence.
                if (totalTimeAdjustment != null)
                {
                    adjustments.Add(totalTimeAdjustment);
                }

                // Holds at most the single total-time adjustment here, so the total is either zero
                // or that adjustment's negative value.
                TimeSpan totalAdjustment = adjustments.Sum(adjustment => adjustment.Value);
                // Applying the negative adjustment caps the base at the total time with absence,
                // and the result never goes below zero.
                TimeSpan premiumBase = CalculatePremiumBase(relevantTimeSpan, totalAdjustment);
                // Each configuration applies its own factor to its own base, so the overall
                // premium is a sum of separately rounded parts.
                TimeSpan premium = CalculatePremium(premiumBase, relevantConfig.PercentalPremium);


                // The base before adjustment is the span this configuration considered, which can
                // be a clipped part of the input span.
                overallPremiumBaseBeforeAdjustment += relevantTimeSpan;
                overallTotalAdjustment += totalAdjustment;
                // Adjustments from all configurations are kept in one list so that their values
                // add up to overallTotalAdjustment.
                overallAdjustments.AddRange(adjustments);
                overallPremiumBase += premiumBase;
                overallPremium += premium;
            }

            // build
            return new PremiumDefinitionEvaluationDto
            {
                PremiumDefinitionId = definedTimeSpanBasedPremium.PremiumDefinitionId,
                PremiumBaseBeforeAdjustment = overallPremiumBaseBeforeAdjustment,
                TotalAdjustment = overallTotalAdjustment,
                Adjustments = overallAdjustments,
                PremiumBase = overallPremiumBase,
                Premium = overallPremium,
                IsConsideredInTimeAccount = definedTimeSpanBasedPremium.IsConsideredInTimeAccount
            };

        }

        /// <summary>
        /// Ermittelt die für den angegebenen Wochentag relevanten Konfigurationen einer zeitspannenbasierten Zuschlagsdefinition.
        /// </summary>
        /// <param name="definedTimeSpanBasedPremium">Die zeitspannenbasierte Zuschlagsdefinition.</param>
        /// <param name="dayOfWeek">Der Wochentag.</param>
        /// <returns>Alle relevanten Konfigurationen der zeitspannenbasierten Zuschlagsdefinition.</returns>
        private IEnumerable<DefinedTimeSpanBasedPremiumConfigurationDto> GetRelevantTimeSpanBasedPremiumConfigurationsOfTimeSpanBasedPremium(DefinedTimeSpanBasedPremiumDto definedTimeSpanBasedPremium, DayOfWeek dayOfWeek)
        {
            // Defensive fallback: returns an empty result instead of throwing when the definition
            // or its configuration list is missing.
            if (definedTimeSpanBasedPremium == null || definedTimeSpanBasedPremium.Configurations == null)
            {
                return Enumerable.Empty<DefinedTimeSpanBasedPremiumConfigurationDto>();
            }

            // A configuration with no weekday assignment is never relevant. ToList evaluates the
            // filter once, before the caller loops over it.
            return definedTimeSpanBasedPremium.Configurations.Where(x => x.WeekdaysAssignment?.IsAssignedOnDayOfWeek(dayOfWeek) ?? false).ToList();
        }

        /// <summary>
        /// Turns the span into a frame starting at the anchor date and intersects it with the
        /// configuration's range, built from the same anchor. For example, a 3 hour span meeting a
        /// range from anchor plus 1 hour to anchor plus 2 hours leaves 1 hour.
        /// </summary>
        private TimeSpan GetRelevantTimeSpanOfConfiguration(TimeSpan timeSpan, DefinedTimeSpanBasedPremiumConfigurationDto configuration)
        {
            CheckUtils.EnsureNotNull(configuration);

            // The caller checks the same flag first, so in the current flow this branch is always
            // taken.
            if (configuration.IsOvertimeRangeSet)
            {
                ITimeFrame restrictingTimeFrame = configuration.GenerateTimeFrameFromRange(baseDateTime);
                ITimeFrame overlappingTimeFrame = new TimeFrame(baseDateTime, baseDateTime + timeSpan);

                // A null intersection is handled below and gives a zero duration.
                ITimeFrame restrictedTimeFrame = restrictingTimeFrame.GetIntersection(overlappingTimeFrame);

                DateTime? endDate = restrictedTimeFrame?.EndInterval;
                DateTime? startDate = restrictedTimeFrame?.StartInterval;

                // Subtracting nullable DateTimes gives null whenever either end is null, so a
                // missing intersection becomes null here.
                TimeSpan? relevantTimeSpan = endDate - startDate;

                return relevantTimeSpan ?? TimeSpan.Zero;
            }
            else
            {
                return timeSpan;
            }
        }

        /// <summary>
        /// Diese Methode ermittelt die angerechneten Arbeitszeiten anhand der Zuschlagskalkulationsgrundlage.
        /// </summary>
        /// <param name="calculationBase">Die Zuschlagskalkulationsgrundlage.</param>
        /// <returns>Alle evaluierten Zuschläge.</returns>
        public PremiumEvaluationDto CalculateEvaluatedPremiums(PremiumCalculationBaseDto calculationBase)
        {
            // guard
            CheckUtils.EnsureNotNull(calculationBase);

            // evaluated holiday premiums
            IEnumerable<PremiumDefinitionEvaluationDto> holidayPremiumEvaluations = CalculateHolidayEvaluationsFromCalculationBase(calculationBase);

            // evaluated period dependent premiums
            IEnumerable<PremiumDefinitionEvaluationDto> periodDependentPremiumEvaluations = CalculatePeriodDependentPremiumEvaluationsFromCalculationBase(calculationBase, holidayPremiumEvaluations);

            // evaluated working day total time premiums
            IEnumerable<PremiumDefinitionEvaluationDto> workingDayTotalTimePremiumEvaluations = CalculateWorkingDayTotalTimePremiumEvaluationsFromCalculationBase(calculationBase, holidayPremiumEvaluations);


            // evaluated overtime premiums
            IEnumerable<PremiumDefinitionEvaluationDto> overtimePremiumEvaluations = CalculateOvertimePremiumEvaluationsFromCalculationBase(calculationBase, holidayPremiumEvaluations, periodDependentPremiumEvaluations);

            // Concatenates the four groups into one list only to compute the totals.
            // IsConsideredInTimeAccount is not consulted, so every evaluation counts toward both
            // totals.
            List<PremiumDefinitionEvaluationDto> allPremiumEvaluationDtos = new[] { holidayPremiumEvaluations, periodDependentPremiumEvaluations, overtimePremiumEvaluations, workingDayTotalTimePremiumEvaluations }.SelectMany(x => x).ToList();

            // Overall totals are plain sums of the per-definition adjusted bases and rounded
            // premiums.
            TimeSpan overallPremiumBase = allPremiumEvaluationDtos.Sum(x => x.PremiumBase);
            TimeSpan overallPremium = allPremiumEvaluationDtos.Sum(x => x.Premium);

            // build to a new premium evaluation dto and return
            return new PremiumEvaluationDto
            {
                OverallPremiumBase = overallPremiumBase,
                OverallPremium = overallPremium,
                HolidayPremiumEvaluations = holidayPremiumEvaluations,
                OvertimePremiumEvaluations = overtimePremiumEvaluations,
                PeriodDependentPremiumEvaluations = periodDependentPremiumEvaluations,
                WorkingDayTotalTimePremiumEvaluations = workingDayTotalTimePremiumEvaluations
            };
        }

        /// <summary>
        /// Needs both the holiday and the period-dependent results, so it has to run after those
        /// two have been computed.
        /// </summary>
        private IEnumerable<PremiumDefinitionEvaluationDto> CalculateOvertimePremiumEvaluationsFromCalculationBase(PremiumCalculationBaseDto calculationBase, IEnumerable<PremiumDefinitionEvaluationDto> holidayPremiumEvaluations, IEnumerable<PremiumDefinitionEvaluationDto> periodDependentPremiumEvaluations)
        {
            // A null overtime premium list is turned into an empty sequence, which gives an empty
            // result.
            IEnumerable<DefinedOvertimePremiumDto> definedOvertimePremiums = GenerateDefinedOvertimePremiumDtos(calculationBase.PremiumRegulation.OvertimePremiums);
            IList<PremiumDefinitionEvaluationDto> results = new List<PremiumDefinitionEvaluationDto>();

            foreach (DefinedOvertimePremiumDto definedOvertimePremium in definedOvertimePremiums)
            {
                // The weekday comes from the calculation date. The time-based inputs are the day
                // totals, not individual time frames.
                PremiumDefinitionEvaluationDto premiumEvaluation = CalculateOvertimePremiumEvaluation(
                    definedOvertimePremium,
                    calculationBase.Date.DateTime.DayOfWeek,
                    calculationBase.TotalOvertime,
                    calculationBase.TotalOvertimeByConsideringAbsence,
                    calculationBase.TotalTimeWithAbsenceTime,
                    calculationBase.RestrictPremiumBasesToCreditedWorkingTime,
                    holidayPremiumEvaluations,
                    periodDependentPremiumEvaluations);

                // Every definition yields one evaluation, even when all its values are zero, so
                // ids are never dropped from the result.
                results.Add(premiumEvaluation);
            }

            // Returned as a materialized list, so enumerating it repeatedly in later steps does
            // not recompute anything.
            return results;
        }

        /// <summary>
        /// Diese Methode wertet eine definierte Überstunden-Zuschlagsdefinition (gilt für Überstundenzuschläge und Arbeitsburdierungszuschläge) aus.
        /// </summary>
        /// <param name="definedOvertimePremium">Die definierte Überstunden-Zuschlagsdefinition.</param>
        /// <param name="dayOfWeek">Der Wochentag.</param>
        /// <param name="totalOvertime">Gesamtüberstunden.</param>
        /// <param name="totalOvertimeByConsideringAbsence">Gesamtüberstunden unter Berücksichtigung von Absenzen.</param>
        /// <param name="totalTimeWithAbsenceTime">Zeit mit Absenz.</param>
        /// <param name="restrictPremiumBasesToCreditedWorkingTime">Flag, ob die Zuschlagsgrundlagen auf die angerechnete Arbeitszeit begrenzt werden sollen.</param>
        /// <param name="holidayPremiumEvaluations">Die evaluierten Feiertagzuschläge.</param>
        /// <param name="periodDependentPremiumEvaluations">Die evaluierten zeitabhängigen Zuschläge.</param>
        /// <returns>Die Auswertung.</returns>
        /// <exception cref="T:System.ArgumentNullException">Es wurden null Argumente übergeben.</exception>
        public PremiumDefinitionEvaluationDto CalculateOvertimePremiumEvaluation(DefinedOvertimePremiumDto definedOvertimePremium, DayOfWeek dayOfWeek, TimeSpan totalOvertime, TimeSpan totalOvertimeByConsideringAbsence,
            TimeSpan totalTimeWithAbsenceTime, bool restrictPremiumBasesToCreditedWorkingTime,
            IEnumerable<PremiumDefinitionEvaluationDto> holidayPremiumEvaluations, IEnumerable<PremiumDefinitionEvaluationDto> periodDependentPremiumEvaluations)
        {
            // Both earlier result sets are required, even when the matching reducing flag is off.
            CheckUtils.EnsureNotNull(definedOvertimePremium, holidayPremiumEvaluations, periodDependentPremiumEvaluations);

            // Simple Zuschlag: overtimeBase ist gleich totalOvertime. kann dann schon direkt evaluiert werden.
            TimeSpan overtimeBase;
            // Picks the overtime total that does or does not include credited absence hours, as
            // the definition specifies.
            if (definedOvertimePremium.IsConsideringCreditedAbsenceHoursForOvertime)
            {
                overtimeBase = totalOvertimeByConsideringAbsence;
            }
            else
            {
                overtimeBase = totalOvertime;
            }

            // Holiday bases are subtracted first and the result is clamped at zero before any
            // further reduction.
            if (definedOvertimePremium.AreHolidayPremiumsReducing)
            {
                // Abzug:
                overtimeBase = this.AdjustPremiumBaseToPreviouslyEvaluatedPremiums(overtimeBase, holidayPremiumEvaluations);
            }

            // The period-dependent reduction works on the already reduced value. For example, 3
            // hours overtime with 2 hours of holiday bases and 2 hours of period-dependent bases
            // gives 1 hour, then zero.
            if (definedOvertimePremium.ArePeriodDependentPremiumsReducing)
            {
                // Abzug:
                overtimeBase = this.AdjustPremiumBaseToPreviouslyEvaluatedPremiums(overtimeBase, periodDependentPremiumEvaluations);
            }

            // Converts to a time-span-based definition so the weekday filter, overtime ranges and
            // total-time restriction of that path apply.
            DefinedTimeSpanBasedPremiumDto definedTimeSpanBasedPremium = definedOvertimePremium.ToDefinedTimeSpanBasedPremiumDto();
            // The reduced overtime becomes the span. Without any reducing flag, a negative
            // overtime total reaches the negative-span guard there and throws.
            return this.CalculateTimeSpanBasedPremium(definedTimeSpanBasedPremium, dayOfWeek, overtimeBase, totalTimeWithAbsenceTime, restrictPremiumBasesToCreditedWorkingTime);
        }

        /// <summary>
        /// Generiert für die angegebenen Arbeitsburdierungs-Zuschlagsdefinitionen functionierende Zuschlagsdefinitionen.
        /// </summary>
        /// <param name="overtimePremiums">Die Überstunden-Zuschlagsdefinitionen.</param>
        /// <returns>Die generierten functionierenden Zuschlagsdefinitionen.</returns>
        private IEnumerable<DefinedOvertimePremiumDto> GenerateDefinedOvertimePremiumDtos(IEnumerable<OvertimePremiumDto> overtimePremiums)
        {
            // Wraps each raw definition once. ToList keeps the loop from constructing the wrappers
            // again on each enumeration.
            IEnumerable<DefinedOvertimePremiumDto> results = overtimePremiums?.Select(overtimePremium => new DefinedOvertimePremiumDto(overtimePremium))
                .ToList();

            // A null input list gives an empty sequence rather than null.
            return results ?? Enumerable.Empty<DefinedOvertimePremiumDto>();
        }

        private IEnumerable<PremiumDefinitionEvaluationDto> CalculateHolidayEvaluationsFromCalculationBase(PremiumCalculationBaseDto calculationBase)
        {
            // guard
            CheckUtils.EnsureNotNull(calculationBase);

            // first: evaluate the holiday premiums
            IEnumerable<DefinedHolidayPremiumDto> definedHolidayPremiums = GenerateDefinedHolidayPremiumDtos(calculationBase.PremiumRegulation.HolidayPremiums);
            // Holiday premiums depend on no other premium kind, which is why they are computed
            // first.
            IList<PremiumDefinitionEvaluationDto> results = new List<PremiumDefinitionEvaluationDto>();
            foreach (DefinedHolidayPremiumDto definedHolidayPremium in definedHolidayPremiums)
            {
                // Passes the credited time frames, the holiday list and the day totals unchanged
                // to the per-definition evaluation.
                PremiumDefinitionEvaluationDto premiumEvaluation = CalculateHolidayPremiumEvaluation(
                    definedHolidayPremium,
                    calculationBase.Date,
                    calculationBase.CreditedWorkingTimes,
                    calculationBase.Holidays,
                    calculationBase.AllocatedTime,
                    calculationBase.HolidayTimeAccountCorrection,
                    calculationBase.TotalTimeWithAbsenceTime,
                    calculationBase.RestrictPremiumBasesToCreditedWorkingTime);

                // Exactly one evaluation is added per holiday premium definition, whether or not a
                // holiday applies.
                results.Add(premiumEvaluation);
            }

            // Later steps receive this list and sum its PremiumBase values when a premium is
            // marked as reduced by holidays.
            return results;
        }

        private IEnumerable<PremiumDefinitionEvaluationDto> CalculatePeriodDependentPremiumEvaluationsFromCalculationBase(PremiumCalculationBaseDto calculationBase, IEnumerable<PremiumDefinitionEvaluationDto> holidayPremiumEvaluations)
        {
            // guard
            CheckUtils.EnsureNotNull(calculationBase, holidayPremiumEvaluations);

            // A null period-dependent list gives an empty sequence, so no evaluations are
            // produced.
            IEnumerable<DefinedPeriodDependentPremiumDto> definedPeriodDependentPremiums = GenerateDefinedPeriodDependentPremiumDtos(calculationBase.PremiumRegulation.PeriodDependentPremiums);
            // One evaluation per definition is collected in the same order as the definitions.
            IList<PremiumDefinitionEvaluationDto> results = new List<PremiumDefinitionEvaluationDto>();
            foreach (DefinedPeriodDependentPremiumDto definedPeriodDependentPremium in definedPeriodDependentPremiums)
            {
                // Passes both the booked and the credited time frames. Booked frames only decide
                // the minimum-working-time check, while credited frames form the base.
                PremiumDefinitionEvaluationDto premiumEvaluation = CalculatePeriodDependentPremiumEvaluation(
                    definedPeriodDependentPremium,
                    calculationBase.Date,
                    calculationBase.CreditedWorkingTimes,
                    calculationBase.BookedWorkingTimes,
                    calculationBase.TotalTimeWithAbsenceTime,
                    calculationBase.RestrictPremiumBasesToCreditedWorkingTime,
                    holidayPremiumEvaluations);

                // Each definition's evaluation is added even if the minimum-time check set it to
                // zero.
                results.Add(premiumEvaluation);
            }

            // Passed on to the overtime step, which may subtract these bases.
            return results;
        }

        /// <summary>
        /// Diese Methode wertet einen definierten Feiertagzuschlag anhand einiger Argumente aus.
        /// </summary>
        /// <param name="definedHolidayPremium">Der definierte Feiertagzuschlag.</param>
        /// <param name="date">Das Datum.</param>
        /// <param name="creditedWorkingTimes">Verrechnete Arbeitszeiten.</param>
        /// <param name="holidays">Alle Feiertage.</param>
        /// <param name="allocatedTime">Die zugeteilte Zeit.</param>
        /// <param name="holidayTimeAccountCorrection">Die Korrektur des Urlaubskontos.</param>
        /// <param name="totalTimeWithAbsenceTime">Zeit mit Absenz.</param>
        /// <param name="restrictPremiumBasesToCreditedWorkingTime">Flag, ob die Zuschlagsgrundlagen auf die angerechnete Arbeitszeit begrenzt werden sollen.</param>
        /// <returns>Die Auswertung.</returns>
        /// <exception cref="T:System.ArgumentNullException">Es wurden null Argumente übergeben.</exception>
        public PremiumDefinitionEvaluationDto CalculateHolidayPremiumEvaluation(DefinedHolidayPremiumDto definedHolidayPremium, Itenso.TimePeriod.Date date, ITimeFrameEnumeration creditedWorkingTimes,
                                                         IEnumerable<HolidayOfStaffDto> holidays, TimeSpan allocatedTime, TimeSpan holidayTimeAccountCorrection, TimeSpan totalTimeWithAbsenceTime, bool restrictPremiumBasesToCreditedWorkingTime)
        {
            // guard
            CheckUtils.EnsureNotNull(definedHolidayPremium, creditedWorkingTimes, holidays);

            //init
            TimeSpan overallPremiumBaseBeforeAdjustment = TimeSpan.Zero;
            // Running totals over all holidays that overlap the credited working times.
            TimeSpan overallTotalAdjustment = TimeSpan.Zero;
            TimeSpan overallPremiumBase = TimeSpan.Zero;
            TimeSpan overallPremium = TimeSpan.Zero;
            // Collects the actual time frames used as a base so they can be merged into one
            // enumeration for the result.
            IList<ITimeFrame> holidayPremiumBaseRanges = new List<ITimeFrame>();
            IList<PremiumBaseAdjustmentDto> overallAdjustments = new List<PremiumBaseAdjustmentDto>();

            // With no holidays the loop is skipped and the evaluation carries zero durations and
            // an empty combined frame set.
            if (!holidays.Empty())
            {
                // get the holiday premium base using the holidays list
                foreach (HolidayOfStaffDto holiday in holidays)
                {
                    // Starts empty for each holiday, so a holiday that matches nothing is skipped
                    // by the check below.
                    ITimeFrameEnumeration premiumBasesForSingleHoliday = new TimeFrameEnumeration();
                    // Working-day mode counts all credited times of the calculation date when a
                    // holiday falls on that date. Calendar mode counts only the part of the
                    // credited times that lies inside the holiday's calendar day.
                    if (definedHolidayPremium.IsEvaluationBasedOnWorkingDays)
                    {
                        // Only a holiday dated on the calculation date applies here. Credited
                        // times that run past midnight are counted in full.
                        if (holiday.Date == date)
                        {
                            // Uses the whole credited enumeration. Two holidays with the same date
                            // would each count all of it again.
                            premiumBasesForSingleHoliday = creditedWorkingTimes;
                        }
                    }
                    else
                    {
                        // For example, a shift from 22:00 the evening before a holiday to 06:00 on
                        // the holiday contributes only 00:00 to 06:00, which is 6 hours.
                        premiumBasesForSingleHoliday = creditedWorkingTimes.GetIntersections(holiday.Date.ToTimeFrame());
                    }

                    // Holidays without overlapping credited time add nothing, not even
                    // adjustments.
                    if (premiumBasesForSingleHoliday.Any())
                    {
                        // holiday appraisal
                        PremiumTimeRangeDto selectedTimeRange = definedHolidayPremium.DefaultTimeRangeForHalfHolidays;
                        // A default time range is used only for half holidays. Full holidays
                        // ignore it unless an individual premium sets a range.
                        bool timeRangeIsSet = holiday.Definition.Appraisal == HolidayAppraisal.Half && selectedTimeRange != null;

                        // The factor depends on the appraisal: Full uses the full-holiday factor
                        // and every other value uses the half-holiday factor.
                        double percentalPremium = 0d;
                        if (holiday.Definition.Appraisal == HolidayAppraisal.Full)
                        {
                            percentalPremium = definedHolidayPremium.FullHolidayPercentalPremium;
                        }
                        else
                        {
                            percentalPremium = definedHolidayPremium.HalfHolidayPercentalPremium;
                        }

                        // individual holiday premiums are always preferred to half holiday percental premium
                        DefinedIndividualHolidayPremiumDto individualPremium = definedHolidayPremium.IndividualHolidayPremiums?.FirstOrDefault(x => x.HolidayDefinitionId == holiday.Definition.Id);
                        // The first individual premium that matches this holiday's definition id
                        // overrides both the factor and the range. If its range is null, the range
                        // restriction is switched off even for a half holiday.
                        if (individualPremium != null)
                        {
                            selectedTimeRange = individualPremium.TimeRange;
                            timeRangeIsSet = selectedTimeRange != null;
                            percentalPremium = individualPremium.PercentalPremium;
                        }

                        // dependent on time ranges
                        ITimeFrameEnumeration possiblePremiumBases = premiumBasesForSingleHoliday;

                        if (timeRangeIsSet)
                        {
                            // Builds one frame from the start of the first to the end of the last
                            // matching credited time, takes the range's frames for it and
                            // intersects them with all credited times passed in.
                            possiblePremiumBases = selectedTimeRange.GetPremiumTimeFramesRelevantForTimeFrame(new TimeFrame(premiumBasesForSingleHoliday.StartInterval, premiumBasesForSingleHoliday.EndInterval))
                                .GetIntersections(creditedWorkingTimes);
                        }

                        // The base before adjustment is the total length of the matching frames
                        // for this holiday only.
                        TimeSpan premiumBaseBeforeAdjustment = possiblePremiumBases.TotalDuration;

                        // adjustments
                        IList<PremiumBaseAdjustmentDto> adjustments = new List<PremiumBaseAdjustmentDto>();

                        // reducing allocated time for half-holidays
                        if (definedHolidayPremium.IsReducingAllocatedTimeForHalfHolidays)
                        {
                            // Difference between the holiday time account correction and the
                            // allocated time, applied to every matching holiday. For example, a 4
                            // hour correction and 8 hours allocated give -4 hours.
                            TimeSpan correctionOfHolidayTimeAccountCorrection = holidayTimeAccountCorrection - allocatedTime;
                            // A zero difference adds no entry, which keeps the adjustment list
                            // free of zero values.
                            if (correctionOfHolidayTimeAccountCorrection != TimeSpan.Zero)
                            {
                                // This adjustment can be positive as well as negative; the base is
                                // clamped at zero only after all adjustments are summed.
                                PremiumBaseAdjustmentDto allocatedTimeAdjustment = new PremiumBaseAdjustmentDto { Type = PremiumBaseAdjustmentType.RestrictedToOvertimeOnHalfHoliday, Value = correctionOfHolidayTimeAccountCorrection };
                                adjustments.Add(allocatedTimeAdjustment);
                            }
                        }

                        // calculate total adjustment
                        PremiumBaseAdjustmentDto totalTimeAdjustment = CalculateAdjustmentForRestrictionToTotalTime(premiumBaseBeforeAdjustment, totalTimeWithAbsenceTime, restrictPremiumBasesToCreditedWorkingTime);
                        // The total-time restriction is based on the base before adjustment, not
                        // on the value after the allocated-time correction.
                        if (totalTimeAdjustment != null)
                        {
                            adjustments.Add(totalTimeAdjustment);
                        }

                        // Adds the allocated-time correction and the total-time restriction,
                        // whichever of them are present.
                        TimeSpan totalAdjustment = adjustments.Sum(adjustment => adjustment.Value);

                        // Clamped at zero, so a large negative correction removes the base
                        // entirely but never makes it negative.
                        TimeSpan premiumBase = CalculatePremiumBase(premiumBaseBeforeAdjustment, totalAdjustment);
                        // Uses the factor chosen above for this holiday, so each holiday is
                        // rounded separately.
                        TimeSpan premium = CalculatePremium(premiumBase, percentalPremium);

                        // Totals add up over holidays. Overlapping holidays can count the same
                        // credited time more than once.
                        overallPremiumBaseBeforeAdjustment += premiumBaseBeforeAdjustment;
                        overallTotalAdjustment += totalAdjustment;
                        overallPremiumBase += premiumBase;
                        overallPremium += premium;

                        // The frames used as this holiday's base are collected before merging, so
                        // overlaps between holidays are passed to the combiner.
                        holidayPremiumBaseRanges.AddRange(possiblePremiumBases);
                        // All adjustments are kept, so their values add up to
                        // overallTotalAdjustment.
                        overallAdjustments.AddRange(adjustments);
                    }
                }
            }

            // The collected frames are merged into one enumeration that is reported as the
            // credited working times used as a base.
            ITimeFrameCombiner timeFrameCombiner = new TimeFrameCombiner();
            // Unlike the period-dependent evaluation, no minimum working time applies, so the
            // accumulated values are always returned.
            return new PremiumDefinitionEvaluationDto
            {
                PremiumDefinitionId = definedHolidayPremium.PremiumDefinitionId,
                PremiumBaseBeforeAdjustment = overallPremiumBaseBeforeAdjustment,
                TotalAdjustment = overallTotalAdjustment,
                Adjustments = overallAdjustments,
                PremiumBase = overallPremiumBase,
                CreditedWorkingTimesAsPremiumBase = timeFrameCombiner.Combine(holidayPremiumBaseRanges),
                Premium = overallPremium,
                IsConsideredInTimeAccount = definedHolidayPremium.IsConsideredInTimeAccount
            };
        }

        /// <summary>
        /// Diese Methode wertet einen definierten zeitabhängigen Zuschlag anhand einiger Argumente aus.
        /// </summary>
        /// <param name="definedPeriodDependentPremium">Ein definierter zeitabhängiger Zuschlag.</param>
        /// <param name="date">Einem Datum.</param>
        /// <param name="creditedWorkingTimes">Verrechnete Arbeitszeiten.</param>
        /// <param name="bookedWorkingTimes">Gebuchte Arbeitszeiten.</param>
        /// <param name="totalTimeWithAbsenceTime">Zeit mit Absenz.</param>
        /// <param name="restrictPremiumBasesToCreditedWorkingTime">Flag, ob die Zuschlagsgrundlagen auf die angerechnete Arbeitszeit begrenzt werden sollen.</param>
        /// <param name="holidayPremiumEvaluations">Alle evaluierten Feiertagzuschläge.</param>
        /// <returns>Die Auswertung.</returns>
        /// <exception cref="T:System.ArgumentNullException">Es wurden null Argumente übergeben.</exception>
        public PremiumDefinitionEvaluationDto CalculatePeriodDependentPremiumEvaluation(DefinedPeriodDependentPremiumDto definedPeriodDependentPremium, Itenso.TimePeriod.Date date, ITimeFrameEnumeration creditedWorkingTimes, ITimeFrameEnumeration bookedWorkingTimes,
            TimeSpan totalTimeWithAbsenceTime, bool restrictPremiumBasesToCreditedWorkingTime, IEnumerable<PremiumDefinitionEvaluationDto> holidayPremiumEvaluations)
        {
            // guard
            CheckUtils.EnsureNotNull(definedPeriodDependentPremium, creditedWorkingTimes, holidayPremiumEvaluations, bookedWorkingTimes);

            // The weekday of the calculation date is used only in working-day mode. Calendar mode
            // derives weekdays from the credited times themselves.
            IEnumerable<DefinedPeriodDependentPremiumConfigurationDto> relevantPremiumConfigs = this.GetRelevantPeriodDependentPremiumConfigurationsOfPeriodDependentPremium(definedPeriodDependentPremium, date.DateTime.DayOfWeek, creditedWorkingTimes);

            //init
            TimeSpan overallPremiumBaseBeforeAdjustment = TimeSpan.Zero;
            // Totals over every relevant configuration of this definition.
            TimeSpan overallTotalAdjustment = TimeSpan.Zero;
            TimeSpan overallPremiumBase = TimeSpan.Zero;
            TimeSpan overallPremium = TimeSpan.Zero;
            // Credited frames that served as a base, merged after the loop for the result.
            IList<ITimeFrame> periodDependentPremiumBaseRanges = new List<ITimeFrame>();
            IList<PremiumBaseAdjustmentDto> overallAdjustments = new List<PremiumBaseAdjustmentDto>();

            // Booked frames inside the premium periods. They are used only for the
            // minimum-working-time check below, never for the base.
            IList<ITimeFrame> appliedWorkingTimeRanges = new List<ITimeFrame>();
            // Each relevant configuration contributes separately. Configurations with overlapping
            // periods count the same time more than once.
            foreach (DefinedPeriodDependentPremiumConfigurationDto premiumConfig in relevantPremiumConfigs)
            {
                // get the booked time frames relevant for the premium evaluation
                ITimeFrameEnumeration possibleBookedTimeFramesDefinedByConfig =
                    this.GetPossiblePremiumBasesForDefinedPeriodDependentPremiumConfiguration(definedPeriodDependentPremium, premiumConfig, bookedWorkingTimes, date);
                // Keeps only the booked time that falls inside the configuration's periods.
                ITimeFrameEnumeration premiumTimeFrameIntersectedWithBooked = possibleBookedTimeFramesDefinedByConfig
                    .GetIntersections(bookedWorkingTimes);

                // Collected across all configurations so the threshold check looks at the whole
                // definition, not at each configuration.
                appliedWorkingTimeRanges.AddRange(premiumTimeFrameIntersectedWithBooked);

                // get the credited time frames relevant for the premium evaluation
                ITimeFrameEnumeration possibleTimeFramesDefinedByConfig = this.GetPossiblePremiumBasesForDefinedPeriodDependentPremiumConfiguration(definedPeriodDependentPremium, premiumConfig, creditedWorkingTimes, date);
                // The base comes from credited time, which can differ from booked time, inside the
                // configuration's periods.
                ITimeFrameEnumeration premiumTimeFrameIntersectedWithCredited = possibleTimeFramesDefinedByConfig.GetIntersections(creditedWorkingTimes);

                // The base before adjustment is the total length of the credited time inside the
                // periods.
                TimeSpan premiumBaseBeforeAdjustment = premiumTimeFrameIntersectedWithCredited.TotalDuration;

                // The full sum of holiday bases is subtracted from each configuration separately.
                // For example, two configurations with 3 hours each and a 2 hour holiday base give
                // 1 hour each.
                if (definedPeriodDependentPremium.AreHolidayPremiumsReducing)
                {
                    // Abzug:
                    premiumBaseBeforeAdjustment = this.AdjustPremiumBaseToPreviouslyEvaluatedPremiums(premiumBaseBeforeAdjustment, holidayPremiumEvaluations);
                }

                // adjustments
                IList<PremiumBaseAdjustmentDto> adjustments = new List<PremiumBaseAdjustmentDto>();

                // calculate total adjustment
                PremiumBaseAdjustmentDto totalTimeAdjustment = CalculateAdjustmentForRestrictionToTotalTime(premiumBaseBeforeAdjustment, totalTimeWithAbsenceTime, restrictPremiumBasesToCreditedWorkingTime);
                // The restriction is checked against the base after the holiday reduction.
                if (totalTimeAdjustment != null)
                {
                    adjustments.Add(totalTimeAdjustment);
                }

                // Holds at most the total-time adjustment, so the total is either zero or that
                // negative value.
                TimeSpan totalAdjustment = adjustments.Sum(adjustment => adjustment.Value);

                // Caps the base at zero after the adjustment.
                TimeSpan premiumBase = CalculatePremiumBase(premiumBaseBeforeAdjustment, totalAdjustment);
                // The factor comes from the configuration, so different periods of one definition
                // can have different rates.
                TimeSpan premium = CalculatePremium(premiumBase, premiumConfig.PercentalPremium);

                overallPremiumBaseBeforeAdjustment += premiumBaseBeforeAdjustment;
                overallTotalAdjustment += totalAdjustment;
                overallAdjustments.AddRange(adjustments);
                overallPremiumBase += premiumBase;
                overallPremium += premium;
                // Only credited frames go into the reported base frames; booked frames do not.
                periodDependentPremiumBaseRanges.AddRange(premiumTimeFrameIntersectedWithCredited);
            }

            ITimeFrameCombiner timeFrameCombiner = new TimeFrameCombiner();
            // Merges the base frames of all configurations into one enumeration for the result.
            ITimeFrameEnumeration workingTimesAsPremiumBase = timeFrameCombiner.Combine(periodDependentPremiumBaseRanges);
            // All or nothing: if the booked time inside the periods is shorter than
            // MinRequiredWorkingTimes, the whole evaluation becomes zero. For example, a 2 hour
            // minimum with 1.5 hours booked gives zero.
            if (appliedWorkingTimeRanges.ToTimeFrameEnumeration().TotalDuration >= definedPeriodDependentPremium.MinRequiredWorkingTimes)
            {
                // The threshold is met, so the accumulated totals and the merged frames are
                // returned.
                return new PremiumDefinitionEvaluationDto
                {
                    PremiumDefinitionId = definedPeriodDependentPremium.PremiumDefinitionId,
                    PremiumBaseBeforeAdjustment = overallPremiumBaseBeforeAdjustment,
                    TotalAdjustment = overallTotalAdjustment,
                    Adjustments = overallAdjustments,
                    PremiumBase = overallPremiumBase,
                    CreditedWorkingTimesAsPremiumBase = workingTimesAsPremiumBase,
                    Premium = overallPremium,
                    IsConsideredInTimeAccount = definedPeriodDependentPremium.IsConsideredInTimeAccount
                };
            }

            // Zero evaluation that keeps the definition's id and time-account flag. Adjustments is
            // not assigned here.
            return new PremiumDefinitionEvaluationDto
            {
                PremiumDefinitionId = definedPeriodDependentPremium.PremiumDefinitionId,
                PremiumBaseBeforeAdjustment = TimeSpan.Zero,
                TotalAdjustment = TimeSpan.Zero,
                PremiumBase = TimeSpan.Zero,
                CreditedWorkingTimesAsPremiumBase = new TimeFrameEnumeration(),
                Premium = TimeSpan.Zero,
                IsConsideredInTimeAccount = definedPeriodDependentPremium.IsConsideredInTimeAccount
            };
        }

        /// <summary>
        /// Diese Methode ermittelt die möglichen Zuschlagsgrundlagen für eine definierte Konfiguration eines definierten zeitabhängigen Zuschlags.
        /// </summary>
        /// <param name="premium">Der definierte zeitabhängige Zuschlag.</param>
        /// <param name="configuration">Die Konfiguration des Zuschlags.</param>
        /// <param name="workingTimes">Arbeitszeiten.</param>
        /// <param name="date">Ein Datum.</param>
        /// <returns>Die möglichen Zuschlagsgrundlagen für die definierte Konfiguration des definierten Zuschlags.</returns>
        private ITimeFrameEnumeration GetPossiblePremiumBasesForDefinedPeriodDependentPremiumConfiguration(DefinedPeriodDependentPremiumDto premium, DefinedPeriodDependentPremiumConfigurationDto configuration, ITimeFrameEnumeration workingTimes, Itenso.TimePeriod.Date date)
        {
            // guard
            CheckUtils.EnsureNotNull(premium, configuration, workingTimes, date);

            // Working-day mode takes the configuration's frames for the calculation date, whatever
            // the working times are.
            if (premium.IsEvaluationBasedOnWorkingDays)
            {
                return configuration.GetPossibleTimeFramesOnWorkingDay(date).ToTimeFrameEnumeration();
            }

            // Calendar mode gathers frames for every calendar date touched by the given working
            // times.
            List<TimeFrame> results = new List<TimeFrame>();
            // A date touched by two working times appears twice, so its frames are added twice.
            // The intersection the caller applies afterwards limits the result to the working
            // times.
            IEnumerable<Itenso.TimePeriod.Date> relevantDates = workingTimes.SelectMany(creditedWorkingTime => creditedWorkingTime.GetDates());
            // Each date is checked on its own weekday. A shift crossing midnight can therefore
            // reach configurations for two different weekdays.
            foreach (Itenso.TimePeriod.Date relevantDate in relevantDates)
            {
                // Only weekdays assigned to the configuration produce frames.
                if (configuration.WeekdaysAssignment.IsAssignedOnDayOfWeek(relevantDate.DateTime.DayOfWeek))
                {
                    // Adds the configuration's frames for that calendar date.
                    results.AddRange(configuration.GetPossibleTimeFramesOnCalendarDay(relevantDate));
                }
            }

            // Converted to an enumeration so the caller can intersect it with booked or credited
            // times.
            return results.ToTimeFrameEnumeration();
        }

        /// <summary>
        /// Generiert für die angegebenen zeitabhängigen Zuschlagsdefinitionen functionierende Zuschlagsdefinitionen.
        /// </summary>
        /// <param name="periodDependentPremiums">Zeitabhängige Zuschlagsdefinitionen.</param>
        /// <returns>Die generierten functionierenden Zuschlagsdefinitionen.</returns>
        private IEnumerable<DefinedPeriodDependentPremiumDto> GenerateDefinedPeriodDependentPremiumDtos(IEnumerable<PeriodDependentPremiumDto> periodDependentPremiums)
        {
            // Creates each wrapper once. A null input list gives null here, which is replaced by
            // an empty sequence below.
            IEnumerable<DefinedPeriodDependentPremiumDto> results = periodDependentPremiums?.Select(periodDependentPremium => new DefinedPeriodDependentPremiumDto(periodDependentPremium))
                .ToList();

            // Callers never receive null from this method.
            return results ?? Enumerable.Empty<DefinedPeriodDependentPremiumDto>();
        }

        /// <summary>
        /// Generiert für die angegebenen Feiertag-Zuschlagsdefinitionen functionierende Zuschlagsdefinitionen.
        /// </summary>
        /// <param name="holidayPremiums">Feiertag-Zuschlagsdefinitionen.</param>
        /// <returns>Die generierten functionierenden Zuschlagsdefinitionen.</returns>
        private IEnumerable<DefinedHolidayPremiumDto> GenerateDefinedHolidayPremiumDtos(IEnumerable<HolidayPremiumDto> holidayPremiums)
        {
            // Creates each holiday wrapper once. ToList keeps the loop from constructing them
            // again.
            IEnumerable<DefinedHolidayPremiumDto> results = holidayPremiums?.Select(holidayPremium => new DefinedHolidayPremiumDto(holidayPremium))
                .ToList();

            // Null input gives an empty sequence, so the holiday step produces no evaluations.
            return results ?? Enumerable.Empty<DefinedHolidayPremiumDto>();
        }

        /// <summary>
        /// Ermittelt die für den angegebenen Wochentag relevanten Konfigurationen einer zeitabhängigen Zuschlagsdefinition.
        /// </summary>
        /// <param name="definedPeriodDependentPremium">Die zeitabhängige Zuschlagsdefinition.</param>
        /// <param name="dayOfWeekOfWorkingDay">Der Wochentag eines Arbeitstages (Wochentag muss nicht Wochentag des Kalendertages sein.</param>
        /// <param name="creditedWorkingTimes">Verrechnete Arbeitszeiten.</param>
        /// <returns>Alle relevanten Konfigurationen der zeitabhängigen Zuschlagsdefinition.</returns>
        private IEnumerable<DefinedPeriodDependentPremiumConfigurationDto> GetRelevantPeriodDependentPremiumConfigurationsOfPeriodDependentPremium(DefinedPeriodDependentPremiumDto definedPeriodDependentPremium, DayOfWeek dayOfWeekOfWorkingDay, ITimeFrameEnumeration creditedWorkingTimes)
        {
            // Defensive fallback: gives no configurations instead of throwing for a missing
            // definition or list.
            if (definedPeriodDependentPremium == null || definedPeriodDependentPremium.Configurations == null)
            {
                return Enumerable.Empty<DefinedPeriodDependentPremiumConfigurationDto>();
            }

            // Weekdays against which each configuration's assignment is checked.
            IEnumerable<DayOfWeek> relevantDayOfWeeks;
            if (definedPeriodDependentPremium.IsEvaluationBasedOnWorkingDays)
            {
                // Working-day mode uses only the weekday of the calculation date, which need not
                // be the calendar weekday of every credited time.
                relevantDayOfWeeks = dayOfWeekOfWorkingDay.ToEnumerable();
            }
            else
            {
                // Calendar mode collects the distinct weekdays of every date touched by the
                // credited times. For example, a Friday 22:00 to Saturday 06:00 shift gives Friday
                // and Saturday.
                IEnumerable<DayOfWeek> dayOfWeeksOfCalendarDays = creditedWorkingTimes.SelectMany(creditedWorkingTime => creditedWorkingTime.GetDates().Select(date => date.DateTime.DayOfWeek)).Distinct()
                    .ToList();
                relevantDayOfWeeks = dayOfWeeksOfCalendarDays;
            }

            // A configuration is relevant if it is assigned to any of those weekdays. A null
            // assignment excludes it.
            return definedPeriodDependentPremium.Configurations.Where(config => config.WeekdaysAssignment != null && relevantDayOfWeeks.Any(relevantDayOfWeek => config.WeekdaysAssignment.IsAssignedOnDayOfWeek(relevantDayOfWeek))).ToList();
        }

        /// <summary>
        /// Needs only the holiday results, so it can run in any order relative to the
        /// period-dependent step.
        /// </summary>
        private IEnumerable<PremiumDefinitionEvaluationDto> CalculateWorkingDayTotalTimePremiumEvaluationsFromCalculationBase(PremiumCalculationBaseDto calculationBase, IEnumerable<PremiumDefinitionEvaluationDto> holidayPremiumEvaluations)
        {
            // Unlike the other kinds, a null list goes through EnsureNotNull in the generator
            // first.
            IEnumerable<DefinedWorkingDayTotalTimePremiumDto> workingDayTotalTimePremiumDtos = GenerateDefinedWorkingDayTotalTimePremiumDtos(calculationBase.PremiumRegulation.WorkingDayTotalTimePremiums);
            // One evaluation per working-day total-time definition.
            IList<PremiumDefinitionEvaluationDto> results = new List<PremiumDefinitionEvaluationDto>();

            foreach (DefinedWorkingDayTotalTimePremiumDto definedWorkingDayTotalTimePremium in workingDayTotalTimePremiumDtos)
            {
                // Uses the day's total time, with or without absence, as the span for the
                // definition.
                PremiumDefinitionEvaluationDto premiumEvaluation = CalculateWorkingDayTotalTimePremiumEvaluation(
                    definedWorkingDayTotalTimePremium,
                    calculationBase.Date.DateTime.DayOfWeek,
                    calculationBase.TotalTime,
                    calculationBase.TotalTimeWithAbsenceTime,
                    calculationBase.RestrictPremiumBasesToCreditedWorkingTime,
                    holidayPremiumEvaluations);

                // Each definition yields an evaluation even when its span is zero.
                results.Add(premiumEvaluation);
            }

            // Returned for the overall totals; later steps do not subtract these bases.
            return results;
        }

        /// <summary>
        /// Chooses a total-time base, optionally subtracts the holiday bases, then evaluates it as
        /// a time-span-based premium for the calculation date's weekday.
        /// </summary>
        public PremiumDefinitionEvaluationDto CalculateWorkingDayTotalTimePremiumEvaluation(DefinedWorkingDayTotalTimePremiumDto definedWorkingDayTotalTimePremiumDto, DayOfWeek dayOfWeek, TimeSpan totalTime, TimeSpan totalTimeWithAbsenceTime,
            bool restrictPremiumBasesToCreditedWorkingTime, IEnumerable<PremiumDefinitionEvaluationDto> holidayPremiumEvaluations)
        {
            // guard
            CheckUtils.EnsureNotNull(definedWorkingDayTotalTimePremiumDto, holidayPremiumEvaluations);

            // reduce by absence time
            TimeSpan premiumBase;
            // Uses the total that includes credited absence hours when the definition says to
            // consider them.
            if (definedWorkingDayTotalTimePremiumDto.IsConsideringCreditedAbsenceHours)
            {
                premiumBase = totalTimeWithAbsenceTime;
            }
            else
            {
                // remove absence time from total time
                premiumBase = totalTime;
            }

            // Subtracts the sum of holiday bases and clamps at zero.
            if (definedWorkingDayTotalTimePremiumDto.AreHolidayPremiumsReducing)
            {
                // reduce by holiday premiums
                premiumBase = this.AdjustPremiumBaseToPreviouslyEvaluatedPremiums(premiumBase, holidayPremiumEvaluations);
            }

            // Converts to a time-span-based definition so the weekday filter, overtime ranges and
            // total-time restriction apply.
            DefinedTimeSpanBasedPremiumDto definedTimeSpanBasedPremiumDto = definedWorkingDayTotalTimePremiumDto.ToDefinedTimeSpanBasedPremiumDto();
            // The total time with absence is passed both as a possible base and as the limit for
            // the restriction.
            return CalculateTimeSpanBasedPremium(definedTimeSpanBasedPremiumDto, dayOfWeek, premiumBase, totalTimeWithAbsenceTime, restrictPremiumBasesToCreditedWorkingTime);
        }

        /// <summary>
        /// Generiert für die angegebenen Arbeitstagsgesamtzeit-Zuschlagsdefinitionen functionierende Zuschlagsdefinitionen.
        /// </summary>
        /// <param name="workingDayTotalTimePremiumDtos">Arbeitstagsgesamtzeit-Zuschlagsdefinitionen.</param>
        /// <returns>Die generierten functionierenden Zuschlagsdefinitionen.</returns>
        private IEnumerable<DefinedWorkingDayTotalTimePremiumDto> GenerateDefinedWorkingDayTotalTimePremiumDtos(IEnumerable<WorkingDayTotalTimePremiumDto> workingDayTotalTimePremiumDtos)
        {
            // With valid input the null-conditional below always sees a non-null list.
            CheckUtils.EnsureNotNull(workingDayTotalTimePremiumDtos);

            // Wraps each definition once and materializes the list.
            IEnumerable<DefinedWorkingDayTotalTimePremiumDto> results = workingDayTotalTimePremiumDtos?.Select(workingDayTotalTimePremium => new DefinedWorkingDayTotalTimePremiumDto(workingDayTotalTimePremium))
                .ToList();

            // Provides an empty fallback in case the list above is null.
            return results ?? Enumerable.Empty<DefinedWorkingDayTotalTimePremiumDto>();
        }

        /// <summary>
        /// Bestimmt eine angepasste Dauer anhand eines Wertes, falls der Zuschlag sich am insgesamt gebuchten Arbeitszeiten messen lässt.
        /// </summary>
        /// <param name="premiumBaseBeforeAdjustment">Die ursprüngliche Dauer.</param>
        /// <param name="totalTimeWithAbsenceTime">Zeit mit Absenz.</param>
        /// <param name="restrictPremiumBasesToCreditedWorkingTime">Flag, ob die Zuschlagsgrundlagen auf die angerechnete Arbeitszeit begrenzt werden sollen.</param>
        /// <returns>Eine angepasste Dauer.</returns>
        private PremiumBaseAdjustmentDto CalculateAdjustmentForRestrictionToTotalTime(TimeSpan premiumBaseBeforeAdjustment, TimeSpan totalTimeWithAbsenceTime, bool restrictPremiumBasesToCreditedWorkingTime)
        {
            // With the restriction off, no adjustment object is created and callers add nothing.
            if (!restrictPremiumBasesToCreditedWorkingTime)
            {
                return null;
            }

            // How much the base exceeds the total time with absence. For example, a 9 hour base
            // and 8 hours total give 1 hour.
            TimeSpan realPremiumBase = premiumBaseBeforeAdjustment - totalTimeWithAbsenceTime;

            // When the base is equal to or below the total, there is nothing to cap and null is
            // returned.
            if (realPremiumBase > TimeSpan.Zero)
            {
                // Negated excess, so adding it caps the base at the total time. For example, 9
                // hours plus -1 hour gives 8 hours.
                return new PremiumBaseAdjustmentDto { Value = realPremiumBase.Negate(), Type = PremiumBaseAdjustmentType.RestrictedToTotalTime };
            }

            return null;
        }

        #endregion
    }
}
