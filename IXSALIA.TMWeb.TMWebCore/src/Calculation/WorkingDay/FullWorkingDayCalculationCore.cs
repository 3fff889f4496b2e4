/*
 * Evaluates one working day from a WorkingDayCalculationBaseDto and returns an
 * EvaluatedWorkingDayDto whose Evaluation and balance fields the steps fill in.
 * CalculateWorkingDay is the only public entry point, and it calls the private steps in a fixed
 * order. Each step reads results that earlier steps wrote into the shared Evaluation object, so
 * moving a step can leave it working on unset or stale values. TotalTime starts as the total
 * booked working time, and each later correction lowers it through ReduceTotalTime, which also
 * logs an explanation entry. The balance change and the balance are computed last, and this
 * happens for invalid days too.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Calculation.BookingAdjustment;
using IXSALIA.TMWeb.TMWebModel.Calculation.Explanation;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Calculation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebCore.Calculation.WorkingDay
{
    /// <summary>
    /// Stellt Methoden bereit, um die Auswertung eines Arbeitstags und die damit verbundenen
    /// Auswertungsergebnisse durchzuführen.
    /// </summary>
    public class FullWorkingDayCalculationCore : IFullWorkingDayCalculationCore
    {
        /// <summary>
        /// Die Instanz der Booking-core.
        /// </summary>
        private readonly IWorkingDayCalculationCore workingDayCalculationCore;

        /// <summary>
        /// Die Instanz der Absence-core.
        /// </summary>
        private readonly IAbsenceEvaluationCore absenceEvaluationCore;

        /// <summary>
        /// Die Instanz der Premium-core.
        /// </summary>
        private readonly IPremiumCalculationCore premiumCalculationCore;

        /// <summary>
        /// Die Instanz der TimeBalanceCalculation-core.
        /// </summary>
        private readonly ITimeBalanceCalculationCore timeBalanceCalculationCore;

        /// <summary>
        /// Die Instanz der Break-core.
        /// </summary>
        private readonly IBreakCalculationCore breakCalculationCore;

        /// <summary>
        /// Die Instanz der TimeBookingPair-core.
        /// </summary>
        private readonly ITimeBookingPairCalculationCore timeBookingPairCalculationCore;

        /// <summary>
        /// Die Instanz der WorkingTimePeriod-core.
        /// </summary>
        private readonly IWorkingTimePeriodCalculationCore workingTimePeriodCalculationCore;

        /// <summary>
        /// Die Instanz der TimeAccountCorrection-core.
        /// </summary>
        private readonly ITimeAccountCorrectionCalculationCore timeAccountCorrectionCalculationCore;

        /// <summary>
        /// Die Instanz der MandatoryOvertime-core.
        /// </summary>
        private readonly IMandatoryOvertimeCalculationCore mandatoryOvertimeCalculationCore;

        /// <summary>
        /// Die Instanz zur Anpassung von gebuchter Arbeitszeit.
        /// </summary>
        private readonly IAdjustBookedWorkingTimeCalculationCore adjustBookedWorkingTimeCalculationCore;

        /// <summary>
        /// Konstruktor der Klasse <see cref="FullWorkingDayCalculationCore"/>.
        /// </summary>
        /// <param name="workingDayCalculationCore">Der Booking-core.</param>
        /// <param name="absenceEvaluationCore">Der Absence-core.</param>
        /// <param name="premiumCalculationCore">Der Premium-core.</param>
        /// <param name="timeBalanceCalculationCore">Der TimeBalanceCalculation-core.</param>
        /// <param name="breakCalculationCore">Der Break-core.</param>
        /// <param name="timeBookingPairCalculationCore">Der TimeBookingPair-core.</param>
        /// <param name="workingTimePeriodCalculationCore">Der WorkingTimePeriod-core.</param>
        /// <param name="timeAccountCorrectionCalculationCore">Der TimeAccountCorrection-core.</param>
        /// <param name="mandatoryOvertimeCalculationCore">Der MandatoryOvertime-core.</param>
        /// <param name="adjustBookedWorkingTimeCalculationCore">Die Instanz zur Anpassung von gebuchter Arbeitszeit.</param>
        public FullWorkingDayCalculationCore(IWorkingDayCalculationCore workingDayCalculationCore,
            IAbsenceEvaluationCore absenceEvaluationCore, IPremiumCalculationCore premiumCalculationCore,
            ITimeBalanceCalculationCore timeBalanceCalculationCore, IBreakCalculationCore breakCalculationCore,
            ITimeBookingPairCalculationCore timeBookingPairCalculationCore,
            IWorkingTimePeriodCalculationCore workingTimePeriodCalculationCore,
            ITimeAccountCorrectionCalculationCore timeAccountCorrectionCalculationCore,
            IMandatoryOvertimeCalculationCore mandatoryOvertimeCalculationCore,
            IAdjustBookedWorkingTimeCalculationCore adjustBookedWorkingTimeCalculationCore)
        {
            // The ten collaborators are stored exactly as passed, and nothing checks them here. A
            // missing collaborator only shows up when a step that calls it runs, which for most of
            // them means only on valid days.
            this.workingDayCalculationCore = workingDayCalculationCore;
            this.absenceEvaluationCore = absenceEvaluationCore;
            this.premiumCalculationCore = premiumCalculationCore;
            this.timeBalanceCalculationCore = timeBalanceCalculationCore;
            this.breakCalculationCore = breakCalculationCore;
            this.timeBookingPairCalculationCore = timeBookingPairCalculationCore;
            this.workingTimePeriodCalculationCore = workingTimePeriodCalculationCore;
            this.timeAccountCorrectionCalculationCore = timeAccountCorrectionCalculationCore;
            this.mandatoryOvertimeCalculationCore = mandatoryOvertimeCalculationCore;
            this.adjustBookedWorkingTimeCalculationCore = adjustBookedWorkingTimeCalculationCore;
        }

        /// <summary>
        /// Evaluiert den Arbeitstag anhand der Arbeitszeit, Zeitbuchungen, und Abwesenheiten
        /// des Mitarbeiters.
        /// </summary>
        /// <param name="calculationBase">Die Basis der Berechnung.</param>
        /// <returns>Der ausgewertete Arbeitstag.</returns>
        public EvaluatedWorkingDayDto CalculateWorkingDay(WorkingDayCalculationBaseDto calculationBase)
        {
            // Guards the argument before it is used, because every step below reads
            // calculationBase and its WorkingDayDefinition without checking them again.
            CheckUtils.EnsureNotNull(calculationBase);

            // The evaluated day is built from the day definition. Validity, IsValid and Date are
            // read from this object below, so they come from that definition and not from later
            // calculations.
            EvaluatedWorkingDayDto evaluatedWorkingDay = new EvaluatedWorkingDayDto(calculationBase.WorkingDayDefinition);
            // ValidityDetails is computed for every day, valid or not, so callers can see why a
            // day was skipped even though no Evaluation is produced for it.
            evaluatedWorkingDay.ValidityDetails = workingDayCalculationCore.CalculateValidityDetails(evaluatedWorkingDay.Validity);

            // An invalid day skips every evaluation step, and Evaluation is only assigned inside
            // this branch. CalculateBalances still runs for such a day, and its ?. and ??
            // operators fall back to TimeSpan.Zero for the missing Evaluation values.
            if (evaluatedWorkingDay.IsValid)
            {
                // A fresh result object is created here. Every step below writes into it and reads
                // what earlier steps left in it, so it is the shared state of the whole
                // calculation.
                evaluatedWorkingDay.Evaluation = new EvaluatedWorkingDayResultDto();

                // Must run first. It sets HolidayEvaluation, WorkingTimePeriods, the mandatory
                // overtime definitions, IsTotalTimeEvaluated and the maximum credited hours
                // settings, and all of these are read by the steps that follow.
                CalculateResultsOnlyDependingOnCalculationBase(evaluatedWorkingDay, calculationBase);
                // Depends on AreAnyTimeBookingsAvailable and HolidayEvaluation from the previous
                // step. It produces WorkingDayHolidayAppraisal, which the allocated time and the
                // holiday correction need next.
                CalculateAppraisals(evaluatedWorkingDay, calculationBase);
                // Sets AllocatedTime before anything compares time against it. It is read by the
                // carry-over, overtime, absence, premium and balance calculations.
                CalculateAllocatedTime(evaluatedWorkingDay, calculationBase);
                // Holiday corrections are fixed before premiums and the auto corrections, because
                // both of those take HolidayTimeAccountCorrection as input.
                CalculateHolidayTimeAccountCorrection(evaluatedWorkingDay, calculationBase);
                
                // Builds the booking pairs, BookedWorkingTimes and the first TotalTime value.
                // Every reduction applied later in this method starts from the TotalTime set in
                // this step.
                CalculateTimeBookingPairs(evaluatedWorkingDay, calculationBase);
                // Runs after the pairs exist because it checks BookedWorkingTimes against the
                // booking time periods. Any positive correction lowers TotalTime right away.
                CalculateBookingTimePeriodEvaluation(evaluatedWorkingDay);
                // Fills in the duration of each pair and the total time of all pairs, using the
                // attendance pairs that CalculateTimeBookingPairs built.
                CalculateTimeBookingPairsEvaluation(evaluatedWorkingDay, calculationBase);

                // Credited working times are derived from the booked times together with the
                // booking period violations found two steps earlier. The mandatory overtime
                // credits and the schedule's working-day flags also decide which times count.
                // Breaks and the flexitime and core time evaluation then refine this result
                // further.
                evaluatedWorkingDay.Evaluation.CreditedWorkingTimes = this.workingDayCalculationCore.CalculateCreditedWorkingTimes(
                    bookedWorkingTimes: evaluatedWorkingDay.Evaluation.BookedWorkingTimes,
                    bookingTimePeriodViolations: evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.BookingTimePeriod.Violations,
                    creditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay: evaluatedWorkingDay.Evaluation.CreditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay,
                    isWorkingDay: calculationBase.WorkingDayDefinition.RelevantWorkSchedule.IsWorkingDay,
                    isEvaluatingOnNonWorkingDay: calculationBase.WorkingDayDefinition.RelevantWorkSchedule.IsEvaluatingOnNonWorkingDay);

                // Takes the credited times from the line above and replaces them with a version
                // that accounts for forced breaks. Any positive break correction is then taken off
                // TotalTime.
                CalculateBreak(evaluatedWorkingDay, calculationBase);
                // Uses the credited times as they stand after breaks. Flexitime rounding may
                // replace them again before the core time check reads them.
                CalculateFlexitimeAndCoreTimePeriodEvaluation(evaluatedWorkingDay, calculationBase);

                // Needs the finished booking period and flexitime evaluations, so it has to come
                // after both of them.
                CalculateMandatoryOvertime(evaluatedWorkingDay);

                // Works on TotalTime after all earlier reductions. If carryover is to be
                // considered in the calculation, it lowers TotalTime once more, before the absence
                // evaluation reads the value.
                CalculateMaximumCreditedHours(evaluatedWorkingDay);

                // Absence is evaluated against the final TotalTime. This step sets AbsenceTime and
                // recomputes TotalTimeWithAbsenceTime, which the carry-over and premium steps
                // below rely on.
                CalculateAbsence(evaluatedWorkingDay, calculationBase);

                // Official absence time comes from the attendance pairs, which are separate from
                // the working time pairs, and from the work schedule for this date.
                evaluatedWorkingDay.Evaluation.TotalOfficialAbsenceTime =
                    workingDayCalculationCore.CalculateTotalOfficialAbsenceTimeOfWorkingDay(
                        evaluatedWorkingDay.Date,
                        evaluatedWorkingDay.Evaluation.AttendanceTimeBookingPairs,
                        calculationBase.WorkingDayDefinition.RelevantWorkSchedule);

                // Carry-over compares the time including absences with the allocated time, so it
                // must run after CalculateAbsence has set TotalTimeWithAbsenceTime.
                evaluatedWorkingDay.Evaluation.CarryOverWorkingTime = this.workingDayCalculationCore.CalculateCarryOverWorkingTime(
                    totalTimeWithAbsenceTime: evaluatedWorkingDay.Evaluation.TotalTimeWithAbsenceTime,
                    allocatedTime: evaluatedWorkingDay.Evaluation.AllocatedTime);

                // TotalTime began equal to TotalBookedWorkingTimes and was only lowered
                // afterwards. Passing both values lets the deduction reflect the sum of all the
                // corrections logged in the explanation.
                evaluatedWorkingDay.Evaluation.TotalBookedWorkingTimesDeduction =
                    workingDayCalculationCore.CalculateTotalBookedWorkingTimesDeduction(
                        evaluatedWorkingDay.Evaluation.TotalBookedWorkingTimes,
                        evaluatedWorkingDay.Evaluation.TotalTime);

                // Overtime is measured against AllocatedTime using the final TotalTime and
                // AbsenceTime.
                CalculateOvertime(evaluatedWorkingDay);

                // Premiums need the overtime totals from the previous step. This step does nothing
                // when the day definition has no premium regulation.
                CalculatePremiumAndPremiumTimeAccountCorrection(evaluatedWorkingDay, calculationBase);

                // Must come after the premiums, because the total correction it builds includes
                // PremiumTimeAccountCorrection.
                CalculateAutoTimeAccountCorrection(evaluatedWorkingDay, calculationBase);
            }

            // Runs outside the validity branch, so every day gets a BalanceChange and a Balance.
            // An invalid day has a null Evaluation and contributes zero time values.
            CalculateBalances(evaluatedWorkingDay, calculationBase);

            return evaluatedWorkingDay;
        }

        /// <summary>
        /// Berechnet die Ergebnisse des ausgewerteten Arbeitstages zu erst aus der 
        /// Arbeitszeit, der Zeitbuchungen
        /// und der Abwesenheiten des Mitarbeiters.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        /// <param name="calculationBase">Die Ergebnisgrundlage.</param>
        private void CalculateResultsOnlyDependingOnCalculationBase(EvaluatedWorkingDayDto evaluatedWorkingDay, WorkingDayCalculationBaseDto calculationBase)
        {
            // The holiday evaluation depends only on the date and the holiday appraisals in the
            // input, not on any booking data.
            evaluatedWorkingDay.Evaluation.HolidayEvaluation = this.workingDayCalculationCore.CalculateHolidayEvaluation(calculationBase.Date, calculationBase.HolidayAppraisals);
            // Later read by CalculateAppraisals to set the worked-day appraisal.
            evaluatedWorkingDay.Evaluation.AreAnyTimeBookingsAvailable = this.workingDayCalculationCore.CalculateAreAnyTimeBookingsForWorkingDayAvailable(calculationBase.TimeBookings);
            // The schedule's working time periods are restricted to the configured validity
            // period. With no relevant schedule the ?. chain yields null, and an empty
            // WorkingTimePeriodsForWorkingDayDto is used so that later steps can still read
            // BookingTimePeriods and CoreTimePeriods.
            evaluatedWorkingDay.Evaluation.WorkingTimePeriods = calculationBase.WorkingDayDefinition.RelevantWorkSchedule?.WorkingTimePeriods.GetWorkingTimePeriodsForWorkingDay(calculationBase.WorkingDayDefinition.ConfiguredValidityTimePeriod) ?? new WorkingTimePeriodsForWorkingDayDto();
            // Sums the manual variable corrections given in the input. The result is one of the
            // inputs to every total correction computed in CalculateAutoTimeAccountCorrection.
            evaluatedWorkingDay.Evaluation.VariableTimeAccountCorrection = this.timeAccountCorrectionCalculationCore.CalculateTotalVariableTimeAccountCorrection(calculationBase.VariableTimeAccountCorrections);
            // The fixed correction also receives the previous day's balance, so the fixed amount
            // can depend on where the balance stood before this day.
            evaluatedWorkingDay.Evaluation.FixedTimeAccountCorrection = this.timeAccountCorrectionCalculationCore.CalculateTotalFixedTimeAccountCorrection(calculationBase.FixedTimeAccountCorrection, calculationBase.BalanceOfPreviousWorkingDay);
            // Mandatory overtime definitions are narrowed to the calculation's validity period.
            // The same list is reused by the booking, flexitime and non-working-day credit
            // calculations.
            evaluatedWorkingDay.Evaluation.CalculatedMandatoryOvertimeDefinitions = this.mandatoryOvertimeCalculationCore.CalculateMandatoryOvertimeDefinitions(calculationBase.MandatoryOvertimes, calculationBase.ValidityTimePeriod);
            // Decides whether TotalTime counts on this day. A false result can lead to the
            // non-working-day reduction in CalculateTimeBookingPairs.
            evaluatedWorkingDay.Evaluation.IsTotalTimeEvaluated = this.workingDayCalculationCore.CalculateIsTotalTimeEvaluated(calculationBase.WorkingDayDefinition.RelevantWorkSchedule, calculationBase.IsMandatoryOvertimeUsedOnNonWorkingDay);
            // Unlike for WorkingTimePeriods above, RelevantWorkSchedule is read here without a null check, so a valid
            // day needs a work schedule.
            evaluatedWorkingDay.Evaluation.MaximumCreditedHoursCalculationSettings = this.workingDayCalculationCore.CalculateMaximumCreditedHoursCalculationSettings(calculationBase.WorkingDayDefinition.RelevantWorkSchedule.MaximumCreditedHoursSettings, calculationBase.GlobalEvaluationParameters);
        }
        
        /// <summary>
        /// Berechnet die Bewertungen des ausgewerteten Arbeitstages zu erst aus der
        /// Arbeitszeit, der Zeitbuchungen
        /// und der Abwesenheiten des Mitarbeiters.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        /// <param name="calculationBase">Die Ergebnisgrundlage.</param>
        private void CalculateAppraisals(EvaluatedWorkingDayDto evaluatedWorkingDay, WorkingDayCalculationBaseDto calculationBase)
        {
            // The worked-day appraisal depends only on whether the input contains any time
            // bookings at all.
            evaluatedWorkingDay.Evaluation.WorkedDayAppraisal = this.workingDayCalculationCore.CalculateWorkedDayAppraisal(evaluatedWorkingDay.Evaluation.AreAnyTimeBookingsAvailable);
            // Turns the holiday evaluation into the appraisal type that the allocated time and the
            // holiday correction branch on.
            evaluatedWorkingDay.Evaluation.WorkingDayHolidayAppraisal = this.workingDayCalculationCore.CalculateWorkingDayHolidayAppraisalType(evaluatedWorkingDay.Evaluation.HolidayEvaluation);
            // Whether the day counts as an allocated working day combines the schedule's
            // working-day flag, the holiday appraisal and two contract settings that govern how
            // holidays are treated.
            evaluatedWorkingDay.Evaluation.AllocatedWorkingDayAppraisal = this.workingDayCalculationCore.CalculateAllocatedWorkingDayAppraisal(calculationBase.WorkingDayDefinition.RelevantWorkSchedule.IsWorkingDay, evaluatedWorkingDay.Evaluation.WorkingDayHolidayAppraisal, calculationBase.WorkingDayDefinition.Contract.IsHolidaySeenAsWorkingDay, calculationBase.WorkingDayDefinition.Contract.CalculationBehaviourOnHolidayAsNonWorkingDay);
            // Same kind of appraisal as the line above, but based only on the schedule's
            // working-day flag, so holidays have no effect on it.
            evaluatedWorkingDay.Evaluation.AllocatedWorkingDayAppraisalWithoutHolidays = this.workingDayCalculationCore.CalculateAllocatedWorkingDayAppraisalWithoutHolidays(calculationBase.WorkingDayDefinition.RelevantWorkSchedule.IsWorkingDay);
        }

        /// <summary>
        /// Berechnet die Sollarbeitszeit des ausgewerteten Arbeitstages zu erst aus der Arbeitszeit,
        /// der Zeitbuchungen, und der Abwesenheiten des Mitarbeiters.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        /// <param name="calculationBase">Die Ergebnisgrundlage.</param>
        private void CalculateAllocatedTime(EvaluatedWorkingDayDto evaluatedWorkingDay, WorkingDayCalculationBaseDto calculationBase)
        {
            // The ratio appraisal is worked out from the same inputs as
            // AllocatedWorkingDayAppraisal. It is kept local because it is only needed to scale
            // the schedule's allocated time.
            AllocatedTimeRatioAppraisalType allocatedTimeRatioAppraisal = workingDayCalculationCore.CalculateAllocatedTimeRatioAppraisal(
                isWorkingDay: calculationBase.WorkingDayDefinition.RelevantWorkSchedule.IsWorkingDay,
                workingDayHolidayAppraisal:  evaluatedWorkingDay.Evaluation.WorkingDayHolidayAppraisal,
                isHolidaySeenAsWorkingDay : calculationBase.WorkingDayDefinition.Contract.IsHolidaySeenAsWorkingDay,
                calculationBehaviourOnHolidayAsWorkingDay: calculationBase.WorkingDayDefinition.Contract.CalculationBehaviourOnHolidayAsNonWorkingDay);

            // The allocated time of the day is the schedule's allocated time adjusted by the ratio
            // appraisal. It serves as the target time that overtime, carry-over and the balance
            // are measured against.
            evaluatedWorkingDay.Evaluation.AllocatedTime = workingDayCalculationCore.CalculateAllocatedTimeOfWorkingDay(
                allocatedTimeOfWorkSchedule: calculationBase.WorkingDayDefinition.RelevantWorkSchedule.AllocatedTime,
                allocatedTimeRatioAppraisal: allocatedTimeRatioAppraisal);
        }

        /// <summary>
        /// Berechnet die Urlaubszeitkontokorrektur des ausgewerteten Arbeitstages zu erst aus der Arbeitszeit,
        /// der Zeitbuchungen, und der Abwesenheiten des Mitarbeiters.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        /// <param name="calculationBase">Die Ergebnisgrundlage.</param>
        private void CalculateHolidayTimeAccountCorrection(EvaluatedWorkingDayDto evaluatedWorkingDay, WorkingDayCalculationBaseDto calculationBase)
        {
            // The per-holiday correction uses the schedule's allocated time and its credited time
            // for absences and holidays, together with the holidays of the day and the contract's
            // holiday rules.
            evaluatedWorkingDay.Evaluation.CalculatedHolidayTimeAccountCorrection = this.timeAccountCorrectionCalculationCore.CalculateHolidayTimeAccountCorrection(
                isWorkingDay: calculationBase.WorkingDayDefinition.RelevantWorkSchedule.IsWorkingDay,
                allocatedTimeOfWorkSchedule: calculationBase.WorkingDayDefinition.RelevantWorkSchedule.AllocatedTime,
                creditedTimeForAbsencesAndHolidays: calculationBase.WorkingDayDefinition.RelevantWorkSchedule.CreditedTimeForAbsencesAndHolidays,
                workingDayHolidayAppraisal: evaluatedWorkingDay.Evaluation.WorkingDayHolidayAppraisal,
                holidays: calculationBase.Holidays,
                isHolidaySeenAsWorkingDay: calculationBase.WorkingDayDefinition.Contract.IsHolidaySeenAsWorkingDay,
                calculationBehaviourOnHolidayAsWorkingDay: calculationBase.WorkingDayDefinition.Contract.CalculationBehaviourOnHolidayAsNonWorkingDay);

            // The detailed result above is reduced to a single TimeSpan. Premiums and every total
            // correction computed in CalculateAutoTimeAccountCorrection read this single value.
            evaluatedWorkingDay.Evaluation.HolidayTimeAccountCorrection = this.timeAccountCorrectionCalculationCore.CalculateTotalHolidayTimeAccountCorrection(evaluatedWorkingDay.Evaluation.CalculatedHolidayTimeAccountCorrection);
        }

        /// <summary>
        /// Errechnet benötigte Daten aus der Zeitbuchungspaare.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        /// <param name="calculationBase">Die Ergebnisgrundlage.</param>
        private void CalculateTimeBookingPairs(EvaluatedWorkingDayDto evaluatedWorkingDay, WorkingDayCalculationBaseDto calculationBase)
        {
            // Pairs are formed from the raw bookings for this date. Each pair carries its own
            // IsValid flag, which the next statement filters on.
            evaluatedWorkingDay.Evaluation.TimeBookingPairs = timeBookingPairCalculationCore.CalculateBookedTimeBookingPairs(
                timeBookingsOfDay: calculationBase.TimeBookings,
                workingDay: evaluatedWorkingDay.Date);

            // Only valid pairs contribute time frames, each adjusted to its time frame. The
            // enumeration is built here, before the adjustment call, so it holds the booked times
            // as they stood before any automatic correction.
            ITimeFrameEnumeration timeFramesOfTimeBookingPairs = evaluatedWorkingDay.Evaluation.TimeBookingPairs
                    .Where(timeBookingPair => timeBookingPair.IsValid)
                    .Select(timeBookingPair =>
                        timeBookingPair.AdjustedToTimeFrame())
                    .ToTimeFrameEnumeration(true);

            // The return value is not used. The call receives the pair list itself and a base with
            // the contract's auto correction settings, the booking and core periods, and the day's
            // chronological state. The ?. on Contract means a missing contract passes null
            // settings instead of failing.
            adjustBookedWorkingTimeCalculationCore.CalculateAdjustmentsForTimeBookingPairs<CalculationTimeBookingPairDto, CalculationTimeBookingDto>(
                evaluatedWorkingDay.Evaluation.TimeBookingPairs,
                new AdjustedBookedWorkingTimeCalculationBaseDto
                {
                    AutoBookingCorrectionSettings = calculationBase.WorkingDayDefinition.Contract?.AutoBookingCorrectionSettings,
                    AllBookedWorkingTimes = timeFramesOfTimeBookingPairs,
                    BookingTimePeriods = evaluatedWorkingDay.Evaluation.WorkingTimePeriods.BookingTimePeriods,
                    CoreTimePeriods = evaluatedWorkingDay.Evaluation.WorkingTimePeriods.CoreTimePeriods,
                    ChronologicalStateOfWorkingDay = calculationBase.WorkingDayDefinition.ChronologicalState,
                    TimeBookings = calculationBase.TimeBookings,
                    ValidityTimePeriod = calculationBase.ValidityTimePeriod
                });

            // Booked working times are taken from the pairs after the adjustment call, so every
            // total and violation derived from them below follows that order.
            evaluatedWorkingDay.Evaluation.BookedWorkingTimes = timeBookingPairCalculationCore.CalculateBookedWorkingTime(
                timeBookingPairs: evaluatedWorkingDay.Evaluation.TimeBookingPairs);

            // Start and end of the booked working time are read from the evaluation here, after
            // BookedWorkingTimes has just been assigned on the line above.
            evaluatedWorkingDay.Evaluation.BookedWorkingDay =
                workingDayCalculationCore.CalculateBookedWorkingDay(
                    evaluatedWorkingDay.Evaluation.StartOfBookedWorkingTime,
                    evaluatedWorkingDay.Evaluation.EndOfBookedWorkingTime);

            // Adds up the booked working times into one TimeSpan. This unreduced total is later
            // compared with the reduced TotalTime when the deduction is computed.
            evaluatedWorkingDay.Evaluation.TotalBookedWorkingTimes = timeBookingPairCalculationCore.CalculateTotalBookedWorkingTimes(
                evaluatedWorkingDay.Evaluation.BookedWorkingTimes);

            // TotalTime starts equal to the booked total. From here on it only changes through
            // ReduceTotalTime, and each call logs its reduction and recomputes
            // TotalTimeWithAbsenceTime.
            evaluatedWorkingDay.Evaluation.TotalTime = evaluatedWorkingDay.Evaluation.TotalBookedWorkingTimes;

            // The core returns how much TotalTime must drop when the total time is not evaluated
            // on this day. For example, with TotalTime at 5:00 and a reduction of 5:00,
            // ReduceTotalTime is called and TotalTime is reduced accordingly.
            TimeSpan reduction = workingDayCalculationCore.CalculateNonWorkingDayCorrectionForTotalTimeReduction(
                totalTime: evaluatedWorkingDay.Evaluation.TotalTime,
                isTotalTimeEvaluated: evaluatedWorkingDay.Evaluation.IsTotalTimeEvaluated);

            // A zero reduction is skipped, so no empty entry is added to the deduction
            // explanation.
            if (reduction != TimeSpan.Zero)
            {
                ReduceTotalTime(evaluatedWorkingDay, reduction, CalculationExplanationEntryType.NonWorkingDayCorrection); 
            }

            // On a non-working day, mandatory overtime can make booked times count. The result
            // feeds the reduction below, the credited times in CalculateWorkingDay and
            // CalculateMandatoryOvertime.
            evaluatedWorkingDay.Evaluation.CreditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay =
                this.mandatoryOvertimeCalculationCore.CalculateCreditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay(evaluatedWorkingDay.Evaluation.BookedWorkingTimes,
                    evaluatedWorkingDay.Evaluation.CalculatedMandatoryOvertimeDefinitions, calculationBase.IsMandatoryOvertimeUsedOnNonWorkingDay);

            // The difference between all booked times and the times credited by mandatory overtime
            // becomes a second, separately logged reduction.
            TimeSpan mandatoryOvertimeReduction =
                this.mandatoryOvertimeCalculationCore.CalculateBookedWorkingTimesWithoutNonMandatoryOvertimeReduction(
                    evaluatedWorkingDay.Evaluation.BookedWorkingTimes, evaluatedWorkingDay.Evaluation.CreditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay);
            // Same zero check as above, so that each explanation entry records a real change.
            if (mandatoryOvertimeReduction != TimeSpan.Zero)
            {
                ReduceTotalTime(evaluatedWorkingDay, mandatoryOvertimeReduction, CalculationExplanationEntryType.BookedWorkingTimesWithoutNonMandatoryOvertimeReduction);
            }

            // Attendance pairs are built from the raw bookings again, separately from the work
            // pairs, and are not changed by CalculateAdjustmentsForTimeBookingPairs above.
            evaluatedWorkingDay.Evaluation.AttendanceTimeBookingPairs =
                timeBookingPairCalculationCore.CalculateBookedAttendanceTimeBookingPairs(
                    calculationBase.TimeBookings, evaluatedWorkingDay.Date);
        }

        /// <summary>
        /// Berechnet die Buchungszeitraum-Auswertung.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        private void CalculateBookingTimePeriodEvaluation(EvaluatedWorkingDayDto evaluatedWorkingDay)
        {
            // Booking period violations are found by comparing booked times with the schedule's
            // booking periods, taking the mandatory overtime definitions into account.
            evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.BookingTimePeriod.Violations = workingTimePeriodCalculationCore.CalculateBookingTimeViolations(
               evaluatedWorkingDay.Evaluation.WorkingTimePeriods,
               evaluatedWorkingDay.Evaluation.BookedWorkingTimes,
               evaluatedWorkingDay.Evaluation.CalculatedMandatoryOvertimeDefinitions);

            // The reductions are computed from the violations just found and stored on the booking
            // period's punishments. TotalBookingTimePeriodCorrection is read from the evaluation
            // below.
            evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.BookingTimePeriod.Punishments.Reductions = workingTimePeriodCalculationCore.CalculateWorkingTimesReductionDueToBookingTimePeriodViolations(
                evaluatedWorkingDay.Evaluation.WorkingTimePeriods,
                evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.BookingTimePeriod.Violations);

            // The approach is set to Rounding here for every day, whatever the schedule holds.
            // Flexitime and core periods, by contrast, read their approach from the schedule's
            // ViolationSettings.
            evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.BookingTimePeriod.Punishments.ViolationPunishmentApproach = ViolationPunishmentApproachType.Rounding;

            // The total correction is read from the evaluation after the reductions above have
            // been assigned.
            TimeSpan totalBookingTimePeriodCorrection = evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.TotalBookingTimePeriodCorrection;
            // Only a positive correction reduces TotalTime. A zero or negative value leaves
            // TotalTime unchanged and adds no explanation entry.
            if (totalBookingTimePeriodCorrection > TimeSpan.Zero)
            {
                // Logged as BookingTimePeriodCorrection, so this amount shows up separately in the
                // deduction explanation.
                ReduceTotalTime(
                    evaluatedWorkingDay,
                    totalBookingTimePeriodCorrection,
                    CalculationExplanationEntryType.BookingTimePeriodCorrection);
            }
        }

        /// <summary>
        /// Berechnet alle Auswertungen der Zeitbuchungspaare.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        /// <param name="calculationBase">Die Ergebnisgrundlage.</param>
        private void CalculateTimeBookingPairsEvaluation(EvaluatedWorkingDayDto evaluatedWorkingDay, WorkingDayCalculationBaseDto calculationBase)
        {
            // Buchungspaarauswertung
            foreach (CalculationTimeBookingPairDto timeBookingPair in evaluatedWorkingDay.Evaluation.TimeBookingPairs)
            {
                // Each work pair's duration is evaluated against the configured booking time
                // frames. The value is written directly onto the pair objects that are held in
                // Evaluation.TimeBookingPairs.
                timeBookingPair.Duration = timeBookingPairCalculationCore.CalculateEvaluatedWorkingTimeOfTimeBookingPair(timeBookingPair, calculationBase.BookingTimeFrames);
            }

            // Kommen-Gehen-Paarauswertung
            foreach (CalculationAttendanceTimeBookingPairDto attendanceTimeBookingPair in evaluatedWorkingDay.Evaluation.AttendanceTimeBookingPairs)
            {
                // Attendance pairs are also evaluated against the booked working times, and the
                // frame enumeration is built again for each pair. The false flag differs from the
                // true flag used when the work pair frames were built in
                // CalculateTimeBookingPairs.
                attendanceTimeBookingPair.Duration = timeBookingPairCalculationCore.CalculateEvaluatedWorkingTimeOfAttendanceTimeBookingPair(
                    attendanceTimeBookingPair, calculationBase.BookingTimeFrames.ToTimeFrameEnumeration(false), evaluatedWorkingDay.Evaluation.BookedWorkingTimes);
            }

            // Gesamtzeit gebuchter Buchungspaare
            evaluatedWorkingDay.Evaluation.TotalTimeOfTimeBookingPairs = timeBookingPairCalculationCore.CalculateTotalTimeOfTimeBookingPairs(evaluatedWorkingDay.Evaluation.TimeBookingPairs);
        }

        /// <summary>
        /// Berechnet die Pausenberechnungen des ausgewerteten Arbeitstages.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        /// <param name="calculationBase">Die Ergebnisgrundlage.</param>
        private void CalculateBreak(EvaluatedWorkingDayDto evaluatedWorkingDay, WorkingDayCalculationBaseDto calculationBase)
        {
            // Booked breaks are taken from the work pairs of the day together with the booking
            // time frames.
            evaluatedWorkingDay.Evaluation.BookedBreaks = breakCalculationCore.CalculateBookedBreaks(
                timeBookingPairsOfDay: evaluatedWorkingDay.Evaluation.TimeBookingPairs,
                workingDay: evaluatedWorkingDay.Date,
                bookingTimeFrames: calculationBase.BookingTimeFrames); 

            // The defined breaks come from the schedule, restricted to its configured validity
            // period and combined with the booking frames and the global parameters.
            DefinedBreaksAtWorkingDayDto definedBreaksOfWorkingDay = breakCalculationCore.GetDefinedBreaksOfWorkingDay(
                calculationBase.Date,
                calculationBase.WorkingDayDefinition.RelevantWorkSchedule,
                calculationBase.WorkingDayDefinition.ConfiguredValidityTimePeriod,
                calculationBase.BookingTimeFrames,
                calculationBase.GlobalEvaluationParameters);

            // Breaks are evaluated against the credited times and the current TotalTime. A
            // schedule with no overall break settings gets a new, empty OverallBreakSettingsDto,
            // but GlobalEvaluationParameters.BreakParameters is read directly.
            evaluatedWorkingDay.Evaluation.BreakEvaluation = breakCalculationCore.CalculateBreakEvaluation(
                evaluatedWorkingDay.Evaluation.CreditedWorkingTimes,
                evaluatedWorkingDay.Evaluation.TotalTime,
                definedBreaksOfWorkingDay,
                evaluatedWorkingDay.Evaluation.BookedBreaks,
                calculationBase.BookingTimeFrames,
                calculationBase.WorkingDayDefinition.RelevantWorkSchedule?.OverallBreakSettings ?? new OverallBreakSettingsDto(),
                calculationBase.GlobalEvaluationParameters.BreakParameters.MinimumDurationOfRestBreak,
                calculationBase.IsEvaluatingBreaksDependently);

            // Forced breaks found by the evaluation are cut out of the credited working times. The
            // flexitime, core time and premium steps then use the result.
            evaluatedWorkingDay.Evaluation.CreditedWorkingTimes = this.breakCalculationCore.ConsiderBreaksInCreditedWorkingTimes(
                evaluatedWorkingDay.Evaluation.CreditedWorkingTimes,
                evaluatedWorkingDay.Evaluation.BreakEvaluation.ForcedBreaks);

            // Only the breaks that were actually booked are added up here, without any correction.
            evaluatedWorkingDay.Evaluation.TotalBookedBreaksTime =
                workingDayCalculationCore.CalculateTotalBookedBreaksTimeOfWorkingDay(evaluatedWorkingDay.Evaluation.BookedBreaks);

            // The total break time is the booked break time combined with the correction from the
            // break evaluation.
            evaluatedWorkingDay.Evaluation.TotalBreaksTime = this.breakCalculationCore.CalculateTotalBreaksTime(
                evaluatedWorkingDay.Evaluation.TotalBookedBreaksTime,
                evaluatedWorkingDay.Evaluation.BreakEvaluation.BreaksTimeCorrection);

            // Pausenzeitkorrektur
            TimeSpan breaksTimeCorrection = evaluatedWorkingDay.Evaluation.BreakEvaluation.BreaksTimeCorrection;
            // Only a positive break correction lowers TotalTime. For example, with 0:30 of breaks
            // required, 0:15 booked and a correction of 0:15, TotalTime drops by 0:15.
            if (breaksTimeCorrection > TimeSpan.Zero)
            {
                // Logged as BreakCorrection, so the amount can be told apart from the other
                // deductions.
                ReduceTotalTime(evaluatedWorkingDay, breaksTimeCorrection, CalculationExplanationEntryType.BreakCorrection);
            }
        }

        /// <summary>
        /// Berechnet die Auswertung der Abwesenheiten des anhand der Zeitbuchungspaare,
        /// der Arbeitszeit,
        /// und der Abwesenheiten des Mitarbeiters.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        /// <param name="calculationBase">Die Ergebnisgrundlage.</param>
        private void CalculateAbsence(EvaluatedWorkingDayDto evaluatedWorkingDay, WorkingDayCalculationBaseDto calculationBase)
        {
            // A shorter alias for the result object, used when the absence evaluation is stored.
            EvaluatedWorkingDayResultDto evaluation = evaluatedWorkingDay.Evaluation;

            // Abwesenheitsauswertung
            IAbsenceEvaluationCore absenceEvaluationCore = this.absenceEvaluationCore;
            // The absence base receives the schedule's configured allocated time and the evaluated
            // AllocatedTime as two separate values. TotalTime already includes every reduction up
            // to the maximum credited hours.
            AbsenceEvaluationCalculationBaseDto absenceCalculationBase = new AbsenceEvaluationCalculationBaseDto()
            {
                StaffId = calculationBase.StaffId,
                WorkingDay = calculationBase.Date,
                Absences = calculationBase.AbsencesForAbsenceEvaluation,
                ConfiguredAllocatedTime = calculationBase.WorkingDayDefinition.RelevantWorkSchedule.AllocatedTime,
                CreditedTimeForAbsencesAndHolidays = calculationBase.WorkingDayDefinition.RelevantWorkSchedule.CreditedTimeForAbsencesAndHolidays,
                EvaluatedAllocatedTime = evaluatedWorkingDay.Evaluation.AllocatedTime,
                TotalTime = evaluatedWorkingDay.Evaluation.TotalTime,
                IsDaySeenAsWorkingDay = calculationBase.WorkingDayDefinition.RelevantWorkSchedule.IsWorkingDay,
            };

            // This recomputes booking availability from the raw input instead of reading
            // AreAnyTimeBookingsAvailable.
            IEnumerable<CalculationTimeBookingDto> timeBookings = calculationBase.TimeBookings;
            bool areTimeBookingsAvailable;
            // Null bookings are treated the same as an empty list.
            if (timeBookings == null)
            {
                // No booking collection, so the day counts as having no bookings.
                areTimeBookingsAvailable = false;
            }
            else
            {
                // Any() only checks that at least one booking exists, without looking at whether
                // the bookings are valid.
                areTimeBookingsAvailable = timeBookings.Any();
            }

            // Set after the object initializer, together with the holiday evaluation on the next
            // line.
            absenceCalculationBase.AreTimeBookingsAvailableOnWorkingDay = areTimeBookingsAvailable;
            // The holiday evaluation from the first step is passed on so that absences can take
            // holidays into account.
            absenceCalculationBase.HolidayEvaluation = evaluatedWorkingDay.Evaluation.HolidayEvaluation;

            // The result is stored as the day's AbsenceEvaluation. The absence time is taken from
            // it on the next statement.
            evaluation.AbsenceEvaluation = absenceEvaluationCore.GetEvaluatedAbsencesForWorkingDay(
                absenceCalculationBase,
                true);

            // The total absence time is derived from the evaluated absences for this date.
            // CalculateOvertime and CalculateBalances both read it.
            evaluatedWorkingDay.Evaluation.AbsenceTime = workingDayCalculationCore.CalculateTotalAbsenceTimeOfWorkingDay(
                evaluatedWorkingDay.Date,
                evaluatedWorkingDay.Evaluation.AbsenceEvaluation);

            // Earlier ReduceTotalTime calls computed TotalTimeWithAbsenceTime with the AbsenceTime
            // that the evaluation held before this step. This line recomputes it with the real
            // absence time.
            evaluatedWorkingDay.Evaluation.TotalTimeWithAbsenceTime = workingDayCalculationCore.CalculateTotalTimeWithAbsenceTime(
                totalTime: evaluatedWorkingDay.Evaluation.TotalTime,
                absenceTime: evaluatedWorkingDay.Evaluation.AbsenceTime);
        }

        /// <summary>
        /// Berechnet die Auswertung der Flexitimezeit- und Kernarbeitszeitperioden und zieht
        /// die
        /// Verstöße von der Gesamtzeit ab.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        /// <param name="calculationBase">Die Ergebnisgrundlage.</param>
        private void CalculateFlexitimeAndCoreTimePeriodEvaluation(EvaluatedWorkingDayDto evaluatedWorkingDay, WorkingDayCalculationBaseDto calculationBase)
        {
            // Flexitimezeitperiodenauswertung und Flexitimezeitperiodenverstöße
            evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.FlexitimePeriod.Violations = workingTimePeriodCalculationCore.CalculateFlexitimeViolations(
                evaluatedWorkingDay.Evaluation.WorkingTimePeriods,
                evaluatedWorkingDay.Evaluation.CreditedWorkingTimes,
                evaluatedWorkingDay.Evaluation.CalculatedMandatoryOvertimeDefinitions);

            // Because of the ?. chain, the comparison is only true when RelevantWorkSchedule,
            // ViolationSettings and FlexitimePeriodSettings all exist. That protects the direct
            // property access on the next line. Without it, no punishment is set and only the
            // violations are kept.
            if (calculationBase.WorkingDayDefinition.RelevantWorkSchedule?.ViolationSettings?.FlexitimePeriodSettings?.ViolationPunishmentApproach != null)
            {
                // Flexitimezeitperiodenverstöße
                ViolationPunishmentApproachType flexitimePeriodViolationPunishmentApproach = calculationBase.WorkingDayDefinition.RelevantWorkSchedule.ViolationSettings.FlexitimePeriodSettings.ViolationPunishmentApproach;

                // Records which approach was applied next to the violations, so that the
                // punishments can be read together with the method that produced them.
                evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.FlexitimePeriod.Punishments.ViolationPunishmentApproach = flexitimePeriodViolationPunishmentApproach;

                // Only one of Reductions or Roundings is filled, chosen by the approach. The other
                // one keeps whatever the result object was created with.
                switch (flexitimePeriodViolationPunishmentApproach)
                {
                    // A reduction also needs TotalTimeReductionSettings. If they are missing, the
                    // approach is still recorded but no reductions are computed.
                    case ViolationPunishmentApproachType.TotalTimeReduction:
                        if (calculationBase.WorkingDayDefinition.RelevantWorkSchedule?.ViolationSettings?.FlexitimePeriodSettings?.TotalTimeReductionSettings != null)
                        {
                            // Reductions are computed from the violations and the current
                            // TotalTime. TotalFlexitimePeriodCorrection is read from the
                            // evaluation below.
                            evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.FlexitimePeriod.Punishments.Reductions = workingTimePeriodCalculationCore.CalculateWorkingTimesReductionDueToFlexitimePeriodViolations(
                                evaluatedWorkingDay.Evaluation.WorkingTimePeriods,
                                evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.FlexitimePeriod.Violations,
                                evaluatedWorkingDay.Evaluation.TotalTime,
                                calculationBase.WorkingDayDefinition.RelevantWorkSchedule?.ViolationSettings?.FlexitimePeriodSettings);
                        }

                        break;
                    // Rounding needs RoundingSettings. If they are missing, the approach is still
                    // recorded but nothing is rounded.
                    case ViolationPunishmentApproachType.Rounding:
                        if (calculationBase.WorkingDayDefinition.RelevantWorkSchedule?.ViolationSettings?.FlexitimePeriodSettings?.RoundingSettings != null)
                        {
                            // Rounding works on the credited times with the global RoundingBase,
                            // so the violating segments are rounded instead of being cut from
                            // TotalTime.
                            evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.FlexitimePeriod.Punishments.Roundings =
                                workingTimePeriodCalculationCore.CalculateWorkingTimesRoundingsDueToFlexitimePeriodViolations(
                                evaluatedWorkingDay.Evaluation.WorkingTimePeriods,
                                evaluatedWorkingDay.Evaluation.CreditedWorkingTimes,
                                evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.FlexitimePeriod.Violations,
                                calculationBase.GlobalEvaluationParameters.RoundingBase,
                                calculationBase.WorkingDayDefinition.RelevantWorkSchedule?.ViolationSettings?.FlexitimePeriodSettings);

                            // The rounded punishments are applied to the credited working times.
                            // The core time check below therefore sees the times after flexitime
                            // rounding.
                            evaluatedWorkingDay.Evaluation.CreditedWorkingTimes = this.workingTimePeriodCalculationCore.ConsiderBreaksInCreditedWorkingTimes(
                                evaluatedWorkingDay.Evaluation.CreditedWorkingTimes,
                                evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.FlexitimePeriod.Punishments);
                        }
                        break;
                    default:
                        // Any approach other than TotalTimeReduction or Rounding throws
                        // NotSupportedException, which ends CalculateWorkingDay for this day.
                        throw new NotSupportedException();
                }
            }

            // Unlike the booking and break corrections, this test is != zero, so a negative total
            // would also be passed to ReduceTotalTime.
            if (evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.TotalFlexitimePeriodCorrection != TimeSpan.Zero)
            {
                // Logged as FlexitimePeriodCorrection.
                ReduceTotalTime(
                    evaluatedWorkingDay,
                    evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.TotalFlexitimePeriodCorrection,
                    CalculationExplanationEntryType.FlexitimePeriodCorrection);
            }

            // Kernarbeitszeitverstöße
            evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.CoreTimePeriod.Violations = workingTimePeriodCalculationCore.CalculateCoreTimeViolations(
                evaluatedWorkingDay.Evaluation.WorkingTimePeriods,
                evaluatedWorkingDay.Evaluation.CreditedWorkingTimes);

            // Same guard as for flexitime, with the ?. chain turning a missing
            // CoreTimePeriodSettings into a false result. The core violations found just before
            // are computed from credited times that may already include flexitime rounding.
            if (calculationBase.WorkingDayDefinition.RelevantWorkSchedule?.ViolationSettings?.CoreTimePeriodSettings?.ViolationPunishmentApproach != null)
            {
                ViolationPunishmentApproachType coreTimePeriodViolationPunishmentApproach = calculationBase.WorkingDayDefinition.RelevantWorkSchedule.ViolationSettings.CoreTimePeriodSettings.ViolationPunishmentApproach;

                // The core time approach is recorded in the same way as the flexitime approach.
                evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.CoreTimePeriod.Punishments.ViolationPunishmentApproach = coreTimePeriodViolationPunishmentApproach;

                // Same branching as for flexitime, with the core time settings and punishments
                // used instead.
                switch (coreTimePeriodViolationPunishmentApproach)
                {
                    // A reduction here also needs TotalTimeReductionSettings. If they are missing,
                    // only the approach is recorded.
                    case ViolationPunishmentApproachType.TotalTimeReduction:
                        if (calculationBase.WorkingDayDefinition.RelevantWorkSchedule?.ViolationSettings?.CoreTimePeriodSettings?.TotalTimeReductionSettings != null)
                        {
                            // Core time reductions use the core time violations and TotalTime as
                            // it stands after any flexitime correction.
                            evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.CoreTimePeriod.Punishments.Reductions = workingTimePeriodCalculationCore.CalculateWorkingTimesReductionDueToCoreTimePeriodViolations(
                                evaluatedWorkingDay.Evaluation.WorkingTimePeriods,
                                evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.CoreTimePeriod.Violations,
                                evaluatedWorkingDay.Evaluation.TotalTime,
                                calculationBase.WorkingDayDefinition.RelevantWorkSchedule?.ViolationSettings?.CoreTimePeriodSettings);
                        }

                        break;
                    // Rounding needs the core time RoundingSettings.
                    case ViolationPunishmentApproachType.Rounding:
                        if (calculationBase.WorkingDayDefinition.RelevantWorkSchedule?.ViolationSettings?.CoreTimePeriodSettings?.RoundingSettings != null)
                        {
                            // The rounding is computed from the credited times, the core time
                            // violations and the global RoundingBase.
                            evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.CoreTimePeriod.Punishments.Roundings =
                                this.workingTimePeriodCalculationCore.CalculateWorkingTimesRoundingsDueToCoreTimePeriodViolations(
                                    evaluatedWorkingDay.Evaluation.WorkingTimePeriods,
                                    evaluatedWorkingDay.Evaluation.CreditedWorkingTimes,
                                    evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.CoreTimePeriod.Violations,
                                    calculationBase.GlobalEvaluationParameters.RoundingBase,
                                    calculationBase.WorkingDayDefinition.RelevantWorkSchedule?.ViolationSettings?.CoreTimePeriodSettings);

                            // Applies the core time roundings to the credited working times.
                            // Premiums later use these adjusted times.
                            evaluatedWorkingDay.Evaluation.CreditedWorkingTimes = this.workingTimePeriodCalculationCore.ConsiderBreaksInCreditedWorkingTimes(
                                evaluatedWorkingDay.Evaluation.CreditedWorkingTimes,
                                evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.CoreTimePeriod.Punishments);
                        }
                        break;
                    default:
                        // Same as for flexitime: any unknown approach throws
                        // NotSupportedException.
                        throw new NotSupportedException();
                }
            }

            // Again the test is != zero, not greater than zero.
            if (evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.TotalCoreTimePeriodCorrection != TimeSpan.Zero)
            {
                // Logged as CoreTimePeriodCorrection, the last correction applied from the working
                // time periods.
                ReduceTotalTime(
                    evaluatedWorkingDay,
                    evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.TotalCoreTimePeriodCorrection,
                    CalculationExplanationEntryType.CoreTimePeriodCorrection);
            }
        }

        /// <summary>
        /// Berechnet die anfallende Mehrarbeitszeit.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        private void CalculateMandatoryOvertime(EvaluatedWorkingDayDto evaluatedWorkingDay)
        {
            // Mandatory overtime combines the booking period evaluation, the flexitime evaluation
            // and the non-working-day credits, so it can only run once both evaluations are
            // complete.
            evaluatedWorkingDay.Evaluation.CalculatedMandatoryOvertime = this.mandatoryOvertimeCalculationCore.CalculateMandatoryOvertime(
                new MandatoryOvertimeCalculationBaseDto()
                {
                    BookingTimePeriodEvaluation = evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.BookingTimePeriod,
                    FlexitimePeriodEvaluation = evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.FlexitimePeriod,
                    CreditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay = evaluatedWorkingDay.Evaluation.CreditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay,
                });
        }

        /// <summary>
        /// Berechnet die anfallenden maximal anrechenbaren Stunden.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        private void CalculateMaximumCreditedHours(EvaluatedWorkingDayDto evaluatedWorkingDay)
        {
            // The maximum credited hours check is applied to TotalTime after every reduction so
            // far, using the settings prepared in the first step.
            evaluatedWorkingDay.Evaluation.MaximumCreditedHoursCalculationResult =
                workingDayCalculationCore.CalculateMaximumCreditedHours(
                    totalTime: evaluatedWorkingDay.Evaluation.TotalTime,
                    calculationSettings: evaluatedWorkingDay.Evaluation.MaximumCreditedHoursCalculationSettings);

            // A local copy of the result, used for the null-safe checks below.
            MaximumCreditedHoursCalculationResultDto maximumCreditedHoursCalculationResult = evaluatedWorkingDay.Evaluation.MaximumCreditedHoursCalculationResult;

            // All three conditions must hold. For example, with Carryover at 1:00 and
            // ProcessingType ConsiderInCalculation, TotalTime drops by 1:00. A result of null, a
            // zero carryover or any other processing type leaves TotalTime unchanged.
            if (maximumCreditedHoursCalculationResult != null &&
                maximumCreditedHoursCalculationResult.Carryover > TimeSpan.Zero &&
                maximumCreditedHoursCalculationResult.ProcessingType == MaximumCreditedHoursProcessingType.ConsiderInCalculation)
            {
                // Abzug der Zeit, die zum Übertrag wird, direkt von der Gesamtzeit
                ReduceTotalTime(
                    evaluatedWorkingDay,
                    evaluatedWorkingDay.Evaluation.MaximumCreditedHoursCalculationResult.Carryover,
                    CalculationExplanationEntryType.MaximumCreditedHoursCorrection);
            }
        }

        /// <summary>
        /// Berechnet die Ober/- und Unterzeit des ausgewerteten Arbeitstages anhand der Arbeitszeit,
        /// der Zeitbuchungen, und der Abwesenheiten des Mitarbeiters.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        private void CalculateOvertime(EvaluatedWorkingDayDto evaluatedWorkingDay)
        {
            // Plain overtime compares the final TotalTime with AllocatedTime and ignores absence
            // time.
            evaluatedWorkingDay.Evaluation.TotalOvertime = this.workingDayCalculationCore.CalculateTotalOvertime(
                evaluatedWorkingDay.Evaluation.TotalTime,
                evaluatedWorkingDay.Evaluation.AllocatedTime);

            // The second variant also takes AbsenceTime into account. Premium definitions can
            // choose between the two values.
            evaluatedWorkingDay.Evaluation.TotalOvertimeByConsideringAbsence =
                this.workingDayCalculationCore.CalculateTotalOvertimeByConsideringAbsence(
                    evaluatedWorkingDay.Evaluation.TotalTime,
                    evaluatedWorkingDay.Evaluation.AllocatedTime,
                    evaluatedWorkingDay.Evaluation.AbsenceTime);
        }

        /// <summary>
        /// Errechnet die Zuschläge und die Zuschlagszeitkontenkorrektur des Mitarbeiters.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        /// <param name="calculationBase">Die Ergebnisgrundlage.</param>
        private void CalculatePremiumAndPremiumTimeAccountCorrection(EvaluatedWorkingDayDto evaluatedWorkingDay, WorkingDayCalculationBaseDto calculationBase)
        {
            // Without a premium regulation, the premium evaluation and both premium corrections
            // are never assigned. CalculateAutoTimeAccountCorrection then reads
            // PremiumTimeAccountCorrection as whatever the result object was created with.
            if (calculationBase.WorkingDayDefinition.PremiumRegulation == null)
            {
                return;
            }

            // Premiums receive the final credited times, overtime values, totals and holiday
            // correction, together with the global flag that controls whether premium bases are
            // limited to credited working time.
            evaluatedWorkingDay.Evaluation.PremiumEvaluation = this.premiumCalculationCore.CalculateEvaluatedPremiums(new PremiumCalculationBaseDto()
            {
                Date = evaluatedWorkingDay.Date,
                PremiumRegulation = calculationBase.WorkingDayDefinition.PremiumRegulation,
                RestrictPremiumBasesToCreditedWorkingTime = calculationBase.GlobalEvaluationParameters.PremiumParameters.RestrictPremiumBasesToCreditedWorkingTime,
                CreditedWorkingTimes = evaluatedWorkingDay.Evaluation.CreditedWorkingTimes,
                Holidays = calculationBase.Holidays,
                TotalOvertime = evaluatedWorkingDay.Evaluation.TotalOvertime,
                TotalOvertimeByConsideringAbsence = evaluatedWorkingDay.Evaluation.TotalOvertimeByConsideringAbsence,
                TotalTime = evaluatedWorkingDay.Evaluation.TotalTime,
                TotalTimeWithAbsenceTime = evaluatedWorkingDay.Evaluation.TotalTimeWithAbsenceTime,
                AllocatedTime = evaluatedWorkingDay.Evaluation.AllocatedTime,
                HolidayTimeAccountCorrection = evaluatedWorkingDay.Evaluation.HolidayTimeAccountCorrection,
                BookedWorkingTimes = evaluatedWorkingDay.Evaluation.BookedWorkingTimes,
            });

            // The premium evaluation is turned into time account corrections using the
            // regulation's premium definitions.
            evaluatedWorkingDay.Evaluation.CalculatedPremiumTimeAccountCorrections = this.timeAccountCorrectionCalculationCore.CalculatePremiumTimeAccountCorrections(
                evaluatedWorkingDay.Evaluation.PremiumEvaluation,
                calculationBase.WorkingDayDefinition.PremiumRegulation.PremiumDefinitions);

            // Reduced to a single TimeSpan, which every total correction computed in
            // CalculateAutoTimeAccountCorrection includes.
            evaluatedWorkingDay.Evaluation.PremiumTimeAccountCorrection = this.timeAccountCorrectionCalculationCore.CalculatePremiumTimeAccountCorrection(evaluatedWorkingDay.Evaluation.CalculatedPremiumTimeAccountCorrections);
        }

        /// <summary>
        /// Errechnet alle nur Automatentätigen Zeitkonto-Korrekturen.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        /// <param name="calculationBase">Die Ergebnisgrundlage.</param>
        private void CalculateAutoTimeAccountCorrection(EvaluatedWorkingDayDto evaluatedWorkingDay, WorkingDayCalculationBaseDto calculationBase)
        {
            // Included overtime depends on the month's running balance change without corrections.
            // It is only computed when the input reports that such corrections are available.
            if (calculationBase.AreAutoIncludedOvertimeTimeAccountCorrectionsAvailable)
            {
                // Today's balance change is computed with the correction set to zero and
                // isConsideringTimeAccountCorrection false, so the values are comparable with what
                // earlier days stored as BalanceChangeWithoutTimeAccountCorrection.
                TimeSpan? balanceChangeWithoutTimeAccountCorrection = this.timeBalanceCalculationCore.CalculateBalanceChange(
                    totalTime: evaluatedWorkingDay.Evaluation?.TotalTime ?? TimeSpan.Zero,
                    allocatedTime: evaluatedWorkingDay.Evaluation?.AllocatedTime ?? TimeSpan.Zero,
                    evaluatedAbsenceHours: evaluatedWorkingDay.Evaluation?.AbsenceTime ?? TimeSpan.Zero,
                    timeAccountCorrection: TimeSpan.Zero,
                    chronologicalState: calculationBase.WorkingDayDefinition.ChronologicalState,
                    reasonOfInvalidity: evaluatedWorkingDay.Validity,
                    isConsideringTimeAccountCorrection: false);

                // Earlier days of the month and today are added together, and a null change counts
                // as zero. For example, earlier values of 1:00 and -0:30 plus 2:00 for today give
                // 2:30.
                TimeSpan totalOvertimeOfMonthInclActualDay =
                    calculationBase.PreviousEvaluatedWorkingDaysOfMonth.Select(x =>
                        x.BalanceChangeWithoutTimeAccountCorrection.GetValueOrDefault()).Concat(balanceChangeWithoutTimeAccountCorrection.GetValueOrDefault().ToEnumerable()).Sum();

                // The contract is read directly here, so this branch needs the day definition to
                // have a contract.
                IncludedOvertimeSettingsDto includedOvertimeSettings = calculationBase.WorkingDayDefinition.Contract.IncludedOvertimeSettings;
                // The result is kept as a whole object. Its
                // AutoIncludedOvertimeTimeAccountCorrection is read by the totals below, and zero
                // is used when this branch was skipped.
                evaluatedWorkingDay.Evaluation.CalculatedAutoIncludedOvertimeTimeAccountCorrection = this.timeAccountCorrectionCalculationCore.CalculateAutoIncludedOvertimeTimeAccountCorrection(
                    totalOvertimeOfMonthInclActualDay,
                    includedOvertimeSettings,
                    calculationBase.AutoIncludedOvertimeTimeAccountCorrection);
            }

            // Auto fixed and variable corrections depend on the balance the day would reach with
            // every other correction already applied.
            if (calculationBase.AreAutoFixedOrVariableTimeAccountCorrectionsAvailable)
            {
                // The auto variable and auto fixed amounts are passed as zero, so this total
                // contains only the manual, holiday, premium and included overtime corrections.
                // That way the auto corrections are not fed into their own calculation.
                TimeSpan totalTimeAccountCorrection = this.timeAccountCorrectionCalculationCore.CalculateTotalTimeAccountCorrection(
                    variableTimeAccountCorrection: evaluatedWorkingDay.Evaluation.VariableTimeAccountCorrection,
                    fixedTimeAccountCorrection: evaluatedWorkingDay.Evaluation.FixedTimeAccountCorrection,
                    holidayTimeAccountCorrection: evaluatedWorkingDay.Evaluation.HolidayTimeAccountCorrection,
                    premiumTimeAccountCorrection: evaluatedWorkingDay.Evaluation.PremiumTimeAccountCorrection,
                    autoVariableTimeAccountCorrection: TimeSpan.Zero,
                    autoFixedTimeAccountCorrection: TimeSpan.Zero,
                    autoIncludedOvertimeTimeAccountCorrection: evaluatedWorkingDay.Evaluation.CalculatedAutoIncludedOvertimeTimeAccountCorrection?.AutoIncludedOvertimeTimeAccountCorrection ?? TimeSpan.Zero);

                // The provisional balance change includes that partial correction, and the true
                // flag tells the core to take it into account.
                TimeSpan? balanceChange = this.timeBalanceCalculationCore.CalculateBalanceChange(
                    totalTime: evaluatedWorkingDay.Evaluation?.TotalTime ?? TimeSpan.Zero,
                    allocatedTime: evaluatedWorkingDay.Evaluation?.AllocatedTime ?? TimeSpan.Zero,
                    evaluatedAbsenceHours: evaluatedWorkingDay.Evaluation?.AbsenceTime ?? TimeSpan.Zero,
                    timeAccountCorrection: totalTimeAccountCorrection,
                    chronologicalState: calculationBase.WorkingDayDefinition.ChronologicalState,
                    reasonOfInvalidity: evaluatedWorkingDay.Validity,
                    isConsideringTimeAccountCorrection: true);

                // The provisional balance continues from the previous day's balance. That value is
                // what the auto corrections are measured against.
                TimeSpan? balance = this.timeBalanceCalculationCore.CalculateBalance(
                    balanceOfPreviousDay: calculationBase.BalanceOfPreviousWorkingDay,
                    balanceChange: balanceChange,
                    chronologicalState: calculationBase.WorkingDayDefinition.ChronologicalState,
                    reasonOfInvalidity: evaluatedWorkingDay.Validity,
                    isDateOfFirstContractAssignment: calculationBase.WorkingDayDefinition.IsDateOfFirstContractAssignment);

                // Both auto corrections are derived from the provisional balance together with the
                // configured auto variable and auto fixed corrections.
                evaluatedWorkingDay.Evaluation.CalculatedAutoFixedAndVariableTimeAccountCorrections =
                this.timeAccountCorrectionCalculationCore.CalculateAutoFixedAndVariableTimeAccountCorrection(
                    balance,
                    calculationBase.AutoVariableTimeAccountCorrections,
                    calculationBase.AutoFixedTimeAccountCorrections);
            }

            // The final total includes all seven components. An auto result whose branch did not
            // run contributes TimeSpan.Zero through the ?. and ?? operators.
            evaluatedWorkingDay.Evaluation.TotalTimeAccountCorrection = this.timeAccountCorrectionCalculationCore.CalculateTotalTimeAccountCorrection(
                variableTimeAccountCorrection: evaluatedWorkingDay.Evaluation.VariableTimeAccountCorrection,
                fixedTimeAccountCorrection: evaluatedWorkingDay.Evaluation.FixedTimeAccountCorrection,
                holidayTimeAccountCorrection: evaluatedWorkingDay.Evaluation.HolidayTimeAccountCorrection,
                premiumTimeAccountCorrection: evaluatedWorkingDay.Evaluation.PremiumTimeAccountCorrection,
                autoVariableTimeAccountCorrection: evaluatedWorkingDay.Evaluation.CalculatedAutoFixedAndVariableTimeAccountCorrections?.AutoVariableTimeAccountCorrection ?? TimeSpan.Zero,
                autoFixedTimeAccountCorrection: evaluatedWorkingDay.Evaluation.CalculatedAutoFixedAndVariableTimeAccountCorrections?.AutoFixedTimeAccountCorrection ?? TimeSpan.Zero,
                autoIncludedOvertimeTimeAccountCorrection: evaluatedWorkingDay.Evaluation.CalculatedAutoIncludedOvertimeTimeAccountCorrection?.AutoIncludedOvertimeTimeAccountCorrection ?? TimeSpan.Zero);
        }

        /// <summary>
        /// Berechnet Saldoveränderung und Zeitsaldo anhand der Arbeitszeit,
        /// der Zeitbuchungen, und der Abwesenheiten des Mitarbeiters.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        /// <param name="calculationBase">Die Ergebnisgrundlage.</param>
        private void CalculateBalances(EvaluatedWorkingDayDto evaluatedWorkingDay, WorkingDayCalculationBaseDto calculationBase)
        {
            // For an invalid day Evaluation is null, so every time value falls back to zero.
            // Validity is passed as reasonOfInvalidity and chronologicalState is also passed, so
            // the core can treat such a day differently.
            evaluatedWorkingDay.BalanceChange = this.timeBalanceCalculationCore.CalculateBalanceChange(
                totalTime: evaluatedWorkingDay.Evaluation?.TotalTime ?? TimeSpan.Zero,
                allocatedTime: evaluatedWorkingDay.Evaluation?.AllocatedTime ?? TimeSpan.Zero,
                evaluatedAbsenceHours: evaluatedWorkingDay.Evaluation?.AbsenceTime ?? TimeSpan.Zero,
                timeAccountCorrection: evaluatedWorkingDay.Evaluation?.TotalTimeAccountCorrection ?? TimeSpan.Zero,
                chronologicalState: calculationBase.WorkingDayDefinition.ChronologicalState,
                reasonOfInvalidity: evaluatedWorkingDay.Validity,
                isConsideringTimeAccountCorrection: true);

            // The same change without corrections, which CalculateAutoTimeAccountCorrection adds up for the following days
            // of the month.
            evaluatedWorkingDay.BalanceChangeWithoutTimeAccountCorrection = this.timeBalanceCalculationCore.CalculateBalanceChange(
                totalTime: evaluatedWorkingDay.Evaluation?.TotalTime ?? TimeSpan.Zero,
                allocatedTime: evaluatedWorkingDay.Evaluation?.AllocatedTime ?? TimeSpan.Zero,
                evaluatedAbsenceHours: evaluatedWorkingDay.Evaluation?.AbsenceTime ?? TimeSpan.Zero,
                timeAccountCorrection: evaluatedWorkingDay.Evaluation?.TotalTimeAccountCorrection ?? TimeSpan.Zero,
                chronologicalState: calculationBase.WorkingDayDefinition.ChronologicalState,
                reasonOfInvalidity: evaluatedWorkingDay.Validity,
                isConsideringTimeAccountCorrection: false);

            // The balance continues from the previous working day's balance using the change that
            // includes corrections. The first contract assignment date is passed so the core can
            // treat that day differently.
            evaluatedWorkingDay.Balance = this.timeBalanceCalculationCore.CalculateBalance(
                balanceOfPreviousDay: calculationBase.BalanceOfPreviousWorkingDay,
                balanceChange: evaluatedWorkingDay.BalanceChange,
                chronologicalState: calculationBase.WorkingDayDefinition.ChronologicalState,
                reasonOfInvalidity: evaluatedWorkingDay.Validity,
                isDateOfFirstContractAssignment: calculationBase.WorkingDayDefinition.IsDateOfFirstContractAssignment);
        }

        /// <summary>
        /// Zieht eine Zeit von der Gesamtzeit des Arbeitstages ab und protokolliert
        /// diesen Vorgang in den Erklärungen zum Abzug der gebuchten Arbeitszeiten.
        /// </summary>
        /// <param name="evaluatedWorkingDay">Der ausgewertete Arbeitstag.</param>
        /// <param name="reduction">Die abzuziehende Zeit.</param>
        /// <param name="calculationExplanationEntryType">Der <see cref="CalculationExplanationEntryType"/>.</param>
        private void ReduceTotalTime(EvaluatedWorkingDayDto evaluatedWorkingDay, TimeSpan reduction, CalculationExplanationEntryType calculationExplanationEntryType)
        {
            // Guards only evaluatedWorkingDay. Evaluation is dereferenced right after, so this
            // helper may only be called once CalculateWorkingDay has created the result.
            CheckUtils.EnsureNotNull(evaluatedWorkingDay);

            // The arithmetic of the reduction is left to the core. This helper only writes the
            // result back as the new TotalTime.
            evaluatedWorkingDay.Evaluation.TotalTime =
                workingDayCalculationCore.ReduceTotalTime(evaluatedWorkingDay.Evaluation.TotalTime, reduction);

            // Keeps TotalTimeWithAbsenceTime in step with each reduction, using whatever
            // AbsenceTime holds at that moment. Before CalculateAbsence has run, that is the value
            // the result object was created with.
            evaluatedWorkingDay.Evaluation.TotalTimeWithAbsenceTime = workingDayCalculationCore.CalculateTotalTimeWithAbsenceTime(
                totalTime: evaluatedWorkingDay.Evaluation.TotalTime,
                absenceTime: evaluatedWorkingDay.Evaluation.AbsenceTime); 

            // Each call adds one entry with its type and amount, so the explanation lists the
            // reductions in the order they were applied.
            evaluatedWorkingDay.Evaluation.TotalBookedWorkingTimesDeductionCalculationExplanation.AddEntry(new CalculationExplanationEntryDto()
            {
                Type = calculationExplanationEntryType,
                Change = reduction
            });
        }
    }
}
