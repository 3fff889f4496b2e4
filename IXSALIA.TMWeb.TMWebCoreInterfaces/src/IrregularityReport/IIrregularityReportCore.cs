/*
 * Defines how irregularity reports and the entries inside them are built. The report methods are
 * asynchronous, take cancellation tokens, and put the report settings first. Their overloads vary
 * the period, either a single Itenso working day or a calculation month. They also vary the scope:
 * one staff identifier, no staff argument, or a staff group identifier. The per-type generators
 * are synchronous and take inputs that the caller has already computed, such as absence
 * evaluations, break evaluations, booking lists, flags and limits, for one working day and one
 * staff member. Each generator returns either a single irregularity object or a sequence of them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Break;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.IrregularityReport
{
    public interface IIrregularityReportCore
    {
        #region IrregularityReport
        /// <summary>
        /// Builds a report for one working day with the staff identifier passed in; if no token is
        /// given, the default CancellationToken means the call cannot be cancelled.
        /// </summary>
        Task<TMWebModel.Irregularity.IrregularityReportDto> GenerateIrregularityReportAsync(TMWebModel.Irregularity.IrregularityReportSettingsDto settings, Itenso.TimePeriod.Date workingDay,
                                                                                            long staffId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Builds the same working-day report but takes no staff argument, so the caller does not
        /// choose the staff scope.
        /// </summary>
        Task<TMWebModel.Irregularity.IrregularityReportDto> GenerateIrregularityReportAsync(TMWebModel.Irregularity.IrregularityReportSettingsDto settings, Itenso.TimePeriod.Date workingDay,
                                                                                            CancellationToken cancellationToken = default);

        /// <summary>
        /// Builds a working-day report for the members of a staff group. A separate method name is
        /// needed here: with only the parameter name changed, its signature of settings, Date, long
        /// and token would be identical to the single-staff overload, and C# would reject it.
        /// </summary>
        Task<TMWebModel.Irregularity.IrregularityReportDto> GenerateIrregularityReportForStaffOfStaffGroupAsync(TMWebModel.Irregularity.IrregularityReportSettingsDto settings, Itenso.TimePeriod.Date workingDay,
                                                                                                                 long staffGroupId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Month-level counterpart of the single-staff report, taking a CalculationMonthDto where
        /// the day overload takes an Itenso date.
        /// </summary>
        Task<TMWebModel.Irregularity.IrregularityReportDto> GenerateIrregularityReportAsync(TMWebModel.Irregularity.IrregularityReportSettingsDto settings,
                                                                                            TMWebModel.Calculation.Month.CalculationMonthDto calculationMonth, long staffId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Month-level report with no staff argument, mirroring the working-day overload that also
        /// omits it.
        /// </summary>
        Task<TMWebModel.Irregularity.IrregularityReportDto> GenerateIrregularityReportAsync(TMWebModel.Irregularity.IrregularityReportSettingsDto settings,
                                                                                            TMWebModel.Calculation.Month.CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default);

        /// <summary>
        /// Month-level staff-group report, named apart from the single-staff month overload for the
        /// same signature clash as the working-day group variant.
        /// </summary>
        Task<TMWebModel.Irregularity.IrregularityReportDto> GenerateIrregularityReportForStaffOfStaffGroupAsync(TMWebModel.Irregularity.IrregularityReportSettingsDto settings,
                                                                                                                 TMWebModel.Calculation.Month.CalculationMonthDto calculationMonth,
                                                                                                                 long staffGroupId, CancellationToken cancellationToken = default);

        #endregion

        #region IrregularityReport Type

        /// <summary>
        /// Returns one entry object rather than a sequence. It is built from the day's allocation
        /// appraisal, the absence evaluation and a caller-supplied flag that says whether any
        /// bookings exist that day.
        /// </summary>
        TMWebModel.Irregularity.Type.MissingAllTimeBookingsIrregularityDto GenerateMissingAllTimeBookingsIrregularity(Itenso.TimePeriod.Date workingDay, long staffId,
                                                                                                                                     AllocatedWorkingDayAppraisalType allocatedWorkingDayAppraisal,
                                                                                                                                     TMWebModel.Absence.Evaluation.AbsenceEvaluationOfWorkingDayDto absenceEvaluationOfWorkingDay,
                                                                                                                                     bool areTimeBookingsAvailableOnWorkingDay);

        /// <summary>
        /// Returns a sequence, so one working day can contribute several break entries from one
        /// break evaluation read together with the absence evaluation.
        /// </summary>
        IEnumerable<TMWebModel.Irregularity.Type.BreakIrregularityDto> GenerateBreakIrregularities(Itenso.TimePeriod.Date workingDay, long staffId,
                                                                                                    TMWebModel.Absence.Evaluation.AbsenceEvaluationOfWorkingDayDto absenceEvaluationOfWorkingDay,
                                                                                                    BreakEvaluationDto breakEvaluation);

        /// <summary>
        /// Takes an already computed maximum-credited-hours result instead of raw bookings, so that
        /// calculation has to run before this call.
        /// </summary>
        TMWebModel.Irregularity.Type.MaximumCreditedHoursViolationIrregularityDto GenerateMaximumCreditedHoursViolationIrregularity(Itenso.TimePeriod.Date workingDay, long staffId,
                                                                                                                                     MaximumCreditedHoursCalculationResultDto
                                                                                                                                     maximumCreditedHoursCalculationResult);

        /// <summary>
        /// Both DateTime inputs are nullable, so a day with no known end of credited work on the
        /// previous working day, or no known start on this one, can still be passed. The required
        /// minimum rest comes in as a separate TimeSpan.
        /// </summary>
        TMWebModel.Irregularity.Type.MinimumRestPeriodBetweenWorkingDaysViolationIrregularityDto GenerateMinimumRestPeriodBetweenWorkingDaysViolationIrregularity(Itenso.TimePeriod.Date workingDay,
                                                                                                                                                               long staffId,
                                                                                                                                                               DateTime?
                                                                                                                                                               endOfCreditedWorkedTimePreviousWorkingDay,
                                                                                                                                                               DateTime? startOfCreditedWorkedTimeThisWorkingDay,
                                                                                                                                                               TimeSpan minimumRestPeriodBetweenWorkingDays);

        /// <summary>
        /// Receives the day's calculation bookings, a flag for whether the day is in the past, and
        /// the booking types treated as relevant for the working-time status. It returns a single
        /// entry object.
        /// </summary>
        TMWebModel.Irregularity.Type.ForgottenSingleTimeBookingsIrregularityDto GenerateForgottenSingleTimeBookingsIrregularity(Itenso.TimePeriod.Date workingDay, long staffId,
                                                                                                                                       IEnumerable<CalculationTimeBookingDto>
                                                                                                                                       timeBookings, bool isPastWorkingDay,
                                                                                                                                       IEnumerable<TMWebModel.BookingType>
                                                                                                                                       relevantBookingTypesForWorkingTimeStatus);

        /// <summary>
        /// Combines the absence evaluation, a bookings-available flag and the day's allocated time
        /// into a single entry.
        /// </summary>
        TMWebModel.Irregularity.Type.AbsenceWithTimeBookingsIrregularityDto GenerateAbsenceWithTimeBookingsIrregularity(Itenso.TimePeriod.Date workingDay, long staffId,
                                                                                                                                    TMWebModel.Absence.Evaluation.AbsenceEvaluationOfWorkingDayDto absenceEvaluationOfWorkingDay,
                                                                                                                                    bool areTimeBookingsAvailable, TimeSpan allocatedTime);

        /// <summary>
        /// Checks all booked breaks of the day against one maximumBreakDuration per call, so
        /// different limits need separate calls; the result is a sequence.
        /// </summary>
        IEnumerable<TMWebModel.Irregularity.Type.LongBreakDurationIrregularityDto> GenerateLongBreakDurationIrregularities(Itenso.TimePeriod.Date workingDay, long staffId,
                                                                                                                                               IEnumerable<BookedBreakDto> bookedBreaks,
                                                                                                                                               TimeSpan maximumBreakDuration);

        /// <summary>
        /// Takes the day's calculation bookings and the too-fast threshold as a TimeSpan per call,
        /// and returns a sequence, not a single entry.
        /// </summary>
        IEnumerable<TMWebModel.Irregularity.Type.FastSequenceOfTimeBookingsIrregularityDto> GenerateFastSequenceOfTimeBookingsIrregularities(Itenso.TimePeriod.Date workingDay,
                                                                                                                                                  long staffId,
                                                                                                                                                  IEnumerable<CalculationTimeBookingDto>
                                                                                                                                                  timeBookingsOfWorkingDay,
                                                                                                                                                  TimeSpan tooFastSequenceDuration);

        /// <summary>
        /// All inputs are precomputed: the allocation appraisal plus four booleans covering booking
        /// presence, mandatory overtime use, irregularity generation for working time, and
        /// evaluation on a non-working day. Callers must determine each of these before calling.
        /// </summary>
        TMWebModel.Irregularity.Type.ExistingTimeBookingsOnNoneAllocatedWorkingDayIrregularityDto GenerateExistingTimeBookingsDespiteNonWorkingDayIrregularity(
                                    Itenso.TimePeriod.Date workingDay, long staffId, bool areAnyTimeBookingsAvailable,
                                    AllocatedWorkingDayAppraisalType allocatedWorkingDayAppraisalType, bool isMandatoryOvertimeUsedOnNonWorkingDay,
                                    bool isGeneratingIrregularitiesForWorkingTimeOnNonWorkingDay, bool isEvaluatingOnNonWorkingDay);

        /// <summary>
        /// Needs no booking data, only the working day, the staff identifier and that day's
        /// working-day definition.
        /// </summary>
        TMWebModel.Irregularity.Type.MissingExpectedShiftAllocationOfShiftScheduleIrregularityDto GenerateMissingExpectedShiftAllocationOfShiftScheduleIrregularity(
                                    Itenso.TimePeriod.Date workingDay, long staffId, WorkingDayDefinitionDto workingDayDefinition);
        #endregion
    }
}
