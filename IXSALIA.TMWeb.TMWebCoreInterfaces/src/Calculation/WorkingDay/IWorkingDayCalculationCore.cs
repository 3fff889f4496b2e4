using System;
using System.Collections.Generic;

using TimePeriodLibrary = Itenso.TimePeriod;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;

using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Break;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay
{
    /// <summary>
    /// IWorkingDayCalculationCore.
    /// Interface, das die DomainServices von WorkingDay definiert.
    /// </summary>
    public interface IWorkingDayCalculationCore
    {
        #region Methods

        /// <summary>
        /// Berechnet die Zeitbereiche die aufgrund des entsprechenden Gültigkeitsgrundes (reasonOfInvalidity)
        /// für einen Zeitsaldodetail-Wert innerhalb des Zeitsaldolistentyps in Betracht kommen.
        /// </summary>
        IEnumerable<ValidityDetailType> CalculateValidityDetails(WorkingDayValidityType reasonOfInvalidity);

        /// <summary>
        /// Berücksichtigt Pausenzeiten bei Gutschrifts- Abschlags- Saldozeiten...
        /// </summary>
        TimeSpan ReduceTotalTime(TimeSpan totalTime, TimeSpan reduction);

        /// <summary>
        /// Berechnet den reinen Abwesenheitsanteil in Anwesenheitszeiten.
        /// </summary>
        TimeSpan CalculateTotalBookedWorkingTimesDeduction(TimeSpan totalBookedWorkingTimes, TimeSpan totalTime);

        /// <summary>
        /// Berechnet die gesamte Zeit der gebuchten Pausen.
        /// </summary>
        TimeSpan CalculateTotalBookedBreaksTimeOfWorkingDay(IEnumerable<BookedBreakDto> bookedBreaks);

        /// <summary>
        /// Berechnet die Zeit des Offiziellen-Absenz-Typs im angegebenen Tag,
        /// wobei auch ganztägige Absenzen im Tag
        /// einberechnet werden.
        /// </summary>
        TimeSpan CalculateTotalOfficialAbsenceTimeOfWorkingDay(TimePeriodLibrary.Date date,
            IEnumerable<CalculationAttendanceTimeBookingPairDto> attendanceTimeBookingPairs,
            DailyWorkScheduleDto workSchedule);

        /// <summary>
        /// Berechnet die gesamte Abwesenheitszeit im Arbeitstag.
        /// </summary>
        TimeSpan CalculateTotalAbsenceTimeOfWorkingDay(TimePeriodLibrary.Date workingDay, AbsenceEvaluationOfWorkingDayDto absenceEvaluation);

        /// <summary>
        /// Berechnet die dem Mitarbeiter an diesem Tag zustehende  Arbeitszeit, den Sollstunden.
        /// </summary>
        TimeSpan CalculateAllocatedTimeOfWorkingDay(TimeSpan allocatedTimeOfWorkSchedule,
            AllocatedTimeRatioAppraisalType allocatedTimeRatioAppraisal);

        /// <summary>
        /// Berechnet aus Feiertagsauswertungen die Feiertagsauswertung
        /// für einen Tag.
        /// </summary>
        HolidayEvaluationDto CalculateHolidayEvaluation(TimePeriodLibrary.Date day, IDictionary<TimePeriodLibrary.Date, IList<HolidayAppraisal>> holidayAppraisals);

        /// <summary>
        /// Berechnet den gesammten Feiertagsstatus eines Arbeitstages
        /// anhand der Feiertagsbewertungen für diesen Tag.
        /// </summary>
        WorkingDayHolidayAppraisalType CalculateWorkingDayHolidayAppraisalType(IEnumerable<HolidayAppraisal> holidayAppraisals);

        /// <summary>
        /// Berechnet die Gutschriftzeit.
        /// </summary>
        ITimeFrameEnumeration CalculateCreditedWorkingTimes(ITimeFrameEnumeration bookedWorkingTimes,
            WorkingTimePeriodViolationDto bookingTimePeriodViolations,
            ITimeFrameEnumeration creditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay,
            bool isWorkingDay,
            bool isEvaluatingOnNonWorkingDay);

        /// <summary>
        /// Berechnet, ob Buchungen im geg. Arbeitstag verfügbar sind.
        /// </summary>
        bool CalculateAreAnyTimeBookingsForWorkingDayAvailable(IEnumerable<TimeBookingDto> timeBookings);

        /// <summary>
        /// Berechnet, ob Buchungen im geg. Arbeitstag verfügbar sind.
        /// </summary>
        bool CalculateAreAnyTimeBookingsForWorkingDayAvailable(IEnumerable<CalculationTimeBookingDto> timeBookings);

        /// <summary>
        /// Berechnet die Korrektur in Gesamtzeit aufgrund der Einstellung in Feiertagsauswertung bezüglich arbeitsfreien Tagen
        /// </summary>
        TimeSpan CalculateNonWorkingDayCorrectionForTotalTimeReduction(TimeSpan totalTime, bool isTotalTimeEvaluated);

        /// <summary>
        /// Berechnet die Gesamtzeit inklusiv Absenzzeit
        /// </summary>
        TimeSpan CalculateTotalTimeWithAbsenceTime(TimeSpan totalTime, TimeSpan absenceTime);

        /// <summary>
        /// Difference between the total time including absences and the allocated (target) time;
        /// for example 8:30 against 8:00 gives a carry-over of 0:30.
        /// </summary>
        TimeSpan CalculateCarryOverWorkingTime(TimeSpan totalTimeWithAbsenceTime, TimeSpan allocatedTime);

        /// <summary>
        /// Berechnet anhand von Arbeitstagsinformationen und Kalenderdaten die Quote für Sollstunden-Anteil eines Arbeitstages.
        /// </summary>
        AllocatedTimeRatioAppraisalType CalculateAllocatedTimeRatioAppraisal(bool isWorkingDay,
            WorkingDayHolidayAppraisalType workingDayHolidayAppraisal,
            bool isHolidaySeenAsWorkingDay,
            CalculationBehaviourOnHolidayAsNonWorkingDayType calculationBehaviourOnHolidayAsWorkingDay);

        /// <summary>
        /// Berechnet anhand von Arbeitstagsinformationen und Kalenderdaten die Quote für Sollstunden-Anteil eines Arbeitstages.
        /// </summary>
        AllocatedWorkingDayAppraisalType CalculateAllocatedWorkingDayAppraisal(bool isWorkingDay,
            WorkingDayHolidayAppraisalType workingDayHolidayAppraisal,
            bool isHolidaySeenAsWorkingDay,
            CalculationBehaviourOnHolidayAsNonWorkingDayType calculationBehaviourOnHolidayAsWorkingDay);

        /// <summary>
        /// Variant of CalculateAllocatedWorkingDayAppraisal that only takes into account whether
        /// the day is a working day; holiday appraisal and holiday settings play no part.
        /// </summary>
        AllocatedWorkingDayAppraisalType CalculateAllocatedWorkingDayAppraisalWithoutHolidays(bool isWorkingDay);

        /// <summary>
        /// Berechnet anhand von Arbeitstagsinformationen und Kalenderdaten die Quote für Gleittag-Anteil eines Arbeitstages.
        /// </summary>
        WorkedDayAppraisalType CalculateWorkedDayAppraisal(bool areAnyTimeBookingsAvailable);

        /// <summary>
        /// Overtime from total against allocated time; for example 9:00 total and 8:00 allocated
        /// give 1:00.
        /// </summary>
        TimeSpan CalculateTotalOvertime(TimeSpan totalTime, TimeSpan allocatedTime);

        /// <summary>
        /// Overtime that also takes the day's absence time into account alongside total and
        /// allocated time.
        /// </summary>
        TimeSpan CalculateTotalOvertimeByConsideringAbsence(TimeSpan totalTime, TimeSpan allocatedTime, TimeSpan absenceTime);

        /// <summary>
        /// Span of the booked working day from its first start to its last end; either bound may be
        /// null when the day has no bookings.
        /// </summary>
        TimeSpan CalculateBookedWorkingDay(DateTime? startOfBookedWorkingTime, DateTime? endOfBookedWorkingTime);

        /// <summary>
        /// Decides whether total time is evaluated for the day, from the work schedule and whether
        /// mandatory overtime is used on non-working days.
        /// </summary>
        bool CalculateIsTotalTimeEvaluated(DailyWorkScheduleDto workSchedule, bool isMandatoryOvertimeUsedOnNonWorkingDay);

        /// <summary>
        /// Combines staff-level maximum-credited-hours settings with the global evaluation
        /// parameters into the settings used by CalculateMaximumCreditedHours.
        /// </summary>
        MaximumCreditedHoursCalculationSettingsDto CalculateMaximumCreditedHoursCalculationSettings(MaximumCreditedHoursSettingsDto maximumCreditedHoursSettings, GlobalEvaluationParametersDto globalEvaluationParameters);

        /// <summary>
        /// Applies the maximum-credited-hours settings to the day's total time.
        /// </summary>
        MaximumCreditedHoursCalculationResultDto CalculateMaximumCreditedHours(TimeSpan totalTime, MaximumCreditedHoursCalculationSettingsDto calculationSettings);

        #endregion
    }
}
