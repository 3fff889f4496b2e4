using System;
using System.Collections.Generic;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;

using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation
{
    /// <summary>
    /// IWorkingTimePeriodCalculationCore.
    /// Interface, das die DomainServices von WorkingTimePeriod definiert.
    /// </summary>
    public interface IWorkingTimePeriodCalculationCore
    {
        #region Methods

        /// <summary>
        /// Berechnet die Zeitverstöße der Arbeitszeitvorgaben anhand der gegebenen Zeiten
        /// (Grundlage für alle Zeitverstöße des Arbeitstags).
        /// </summary>
        WorkingTimePeriodViolationDto CalculateBookingTimeViolations(WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay,
            ITimeFrameEnumeration bookedWorkingTime,
            IEnumerable<CalculatedMandatoryOvertimeDefinitionDto> calculatedMandatoryOvertimeDefinitions);

        /// <summary>
        /// Berechnet die Zeitverstöße der Zeitvorgabe Kernzeit anhand der gegebenen Zeiten (Kernzeit).
        /// </summary>
        WorkingTimePeriodViolationDto CalculateCoreTimeViolations(WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay,
            ITimeFrameEnumeration bookedWorkingTime);

        /// <summary>
        /// Berechnet die Zeitverstöße der Zeitvorgabe Gleitzeit anhand der Gegebenen Zeiten (Gleitzeit).
        /// </summary>
        WorkingTimePeriodViolationDto CalculateFlexitimeViolations(WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay,
            ITimeFrameEnumeration bookedWorkingTime,
            IEnumerable<CalculatedMandatoryOvertimeDefinitionDto> calculatedMandatoryOvertimeDefinitions);

        /// <summary>
        /// Berechnet die Abzüge der erfassten Zeit aufgrund von Überschreitungen
        /// des Zeitbereiches der Tagesarbeitszeit (Sollarbeitszeit).
        /// </summary>
        IEnumerable<WorkingTimesReductionDueToPeriodViolationDto> CalculateWorkingTimesReductionDueToBookingTimePeriodViolations(WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay,
            WorkingTimePeriodViolationDto bookingTimePeriodViolations);

        /// <summary>
        /// Berechnet die Abzüge der erfassten Zeit aufgrund von Unter- oder Überschreitungen
        /// des Gleitzeitrahmens.
        /// </summary>
        IEnumerable<WorkingTimesReductionDueToPeriodViolationDto> CalculateWorkingTimesReductionDueToFlexitimePeriodViolations(WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay,
            WorkingTimePeriodViolationDto flexitimePeriodViolations,
            TimeSpan totalTime,
            FlexitimePeriodViolationSettingsDto violationSettings = null);

        /// <summary>
        /// Berechnet die Abzüge der erfassten Zeit aufgrund von Unter- oder Überschreitungen
        /// der Kernzeit.
        /// </summary>
        IEnumerable<WorkingTimesReductionDueToPeriodViolationDto> CalculateWorkingTimesReductionDueToCoreTimePeriodViolations(WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay,
            WorkingTimePeriodViolationDto coreTimePeriodViolations,
            TimeSpan totalTime,
            CoreTimePeriodViolationSettingsDto violationSettings = null);

        /// <summary>
        /// Berechnet die Verstöße für Zeitrundung für Gleitzeit.
        /// </summary>
        IEnumerable<WorkingTimesRoundingDueToPeriodViolationDto> CalculateWorkingTimesRoundingsDueToFlexitimePeriodViolations(WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay,
            ITimeFrameEnumeration creditedWorkingTimes,
            WorkingTimePeriodViolationDto flexitimePeriodViolations,
            RoundingBaseType roundingBase,
            FlexitimePeriodViolationSettingsDto violationSettings = null);

        /// <summary>
        /// Berechnet die Verstöße für Zeitrundung für Kernzeit.
        /// </summary>
        IEnumerable<WorkingTimesRoundingDueToPeriodViolationDto> CalculateWorkingTimesRoundingsDueToCoreTimePeriodViolations(WorkingTimePeriodsForWorkingDayDto workingTimePeriodsOfWorkingDay,
            ITimeFrameEnumeration creditedWorkingTimes,
            WorkingTimePeriodViolationDto coreTimePeriodViolations,
            RoundingBaseType roundingBase,
            CoreTimePeriodViolationSettingsDto violationSettings);

        /// <summary>
        /// Runden der Gutschriftszeiten.
        /// </summary>
        WorkingTimesRoundingDueToPeriodViolationDto RoundWorkingTimes(ITimeFrameEnumeration workingTimes,
            WorkingTimesPositionRoundingType workingTimesPositionRoundingType,
            int roundingBase,
            int minuteStep,
            ITimeFrame roundingRange = null);

        /// <summary>
        /// Zieht die Pausenzeit von Gutschriftszeiten ab.
        /// </summary>
        ITimeFrameEnumeration ConsiderBreaksInCreditedWorkingTimes(ITimeFrameEnumeration creditedWorkingTimes,
            WorkingTimePeriodViolationPunishmentsDto violationPunishments);

        #endregion
    }
}
