/*
 * Holds the computed figures for one evaluated working day: booking pairs, breaks, absences,
 * holidays, time account corrections, overtime, premiums and credited-hours limits. Almost every
 * member is a plain settable property. The few computed members derive flags, day counts and start
 * or end times from the stored values on each read. Some collections and sub-results start as
 * empty or new instances, so they can be read without being assigned first; others start null, and
 * the computed members that read those guard them with null-conditional access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Break;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday.Premium;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.Calculation.Explanation;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public class EvaluatedWorkingDayResultDto
    {

        public EvaluatedWorkingDayResultDto() { }

        /// <summary>
        /// Defaults to empty, but the setter accepts null, so members that read this property guard
        /// against null.
        /// </summary>
        public IEnumerable<CalculationTimeBookingPairDto> TimeBookingPairs { get; set; } = Enumerable.Empty<CalculationTimeBookingPairDto>();

        public IEnumerable<CalculationAttendanceTimeBookingPairDto> AttendanceTimeBookingPairs { get; set; } = Enumerable.Empty<CalculationAttendanceTimeBookingPairDto>();

        public TimeSpan TotalTimeOfTimeBookingPairs { get; set; }
        /// <summary>
        /// All on an empty sequence returns true, so a day with no pairs counts as valid. A null
        /// TimeBookingPairs gives false.
        /// </summary>
        public bool AreAllTimeBookingPairsValid
        {
            get { return this.TimeBookingPairs?.All(x => x.IsValid) ?? false; }
        }

        public IEnumerable<BookedBreakDto> BookedBreaks { get; set; } = Enumerable.Empty<BookedBreakDto>();
        public TimeSpan TotalBookedBreaksTime { get; set; }
        public BreakEvaluationDto BreakEvaluation { get; set; }
        public TimeSpan TotalBreaksTime { get; set; }
        public TimeSpan AbsenceTime { get; set; }
        public AbsenceEvaluationOfWorkingDayDto AbsenceEvaluation { get; set; }
        public TimeSpan AllocatedTime { get; set; }
        public TimeSpan TotalBookedWorkingTimes { get; set; }
        public TimeSpan TotalTime { get; set; }
        public TimeSpan TotalBookedWorkingTimesDeduction { get; set; }
        public CalculationExplanationDto TotalBookedWorkingTimesDeductionCalculationExplanation { get; set; } = new CalculationExplanationDto();
        public TimeSpan TotalOfficialAbsenceTime { get; set; }
        public TimeSpan TotalTimeWithAbsenceTime { get; set; }

        public TimeSpan CarryOverWorkingTime { get; set; }

        public HolidayEvaluationDto HolidayEvaluation { get; set; } = new HolidayEvaluationDto();

        /// <summary>
        /// True only when the holiday evaluation reports a holiday and at least one credited time
        /// frame exists. A null on either side gives false.
        /// </summary>
        public bool IsHolidayWithCreditedWorkingTimes
        {
            get { return (this.HolidayEvaluation?.IsAnyHoliday ?? false) && this.CreditedWorkingTimes?.Any() == true; }
        }

        public TimeSpan VariableTimeAccountCorrection { get; set; }
        public TimeSpan FixedTimeAccountCorrection { get; set; }

        public CalculatedHolidayTimeAccountCorrectionDto CalculatedHolidayTimeAccountCorrection { get; set; }
        public TimeSpan HolidayTimeAccountCorrection { get; set; }

        public CalculatedAutoFixedAndVariableTimeAccountCorrectionsDto CalculatedAutoFixedAndVariableTimeAccountCorrections { get; set; }
        public CalculatedAutoIncludedOvertimeTimeAccountCorrectionsDto CalculatedAutoIncludedOvertimeTimeAccountCorrection { get; set; }
        public TimeSpan TotalTimeAccountCorrection { get; set; }

        /// <summary>
        /// Takes StartInterval from the first element here and EndInterval from the last element
        /// below, so the result depends on the order of the elements; with no elements it is null.
        /// BookedWorkingTimes must stay non-null, because it is read without a null guard.
        /// </summary>
        public DateTime? StartOfBookedWorkingTime
        {
            get { return this.BookedWorkingTimes.FirstOrDefault()?.StartInterval; }
        }

        public DateTime? EndOfBookedWorkingTime
        {
            get { return this.BookedWorkingTimes.LastOrDefault()?.EndInterval; }
        }

        public TimeSpan BookedWorkingDay { get; set; }

        public ITimeFrameEnumeration BookedWorkingTimes { get; set; } = new TimeFrameEnumeration();
        public ITimeFrameEnumeration CreditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay { get; set; }

        /// <summary>
        /// Unlike the booked variant, this reads StartInterval from the enumeration as a whole
        /// through NullIfEmpty, not from its first element. It is null when CreditedWorkingTimes is
        /// null or when NullIfEmpty returns null.
        /// </summary>
        public DateTime? StartOfCreditedWorkedTime
        {
            get { return this.CreditedWorkingTimes?.NullIfEmpty()?.StartInterval; }
        }

        public DateTime? EndOfCreditedWorkedTime
        {
            get { return this.CreditedWorkingTimes?.NullIfEmpty()?.EndInterval; }
        }

        public ITimeFrameEnumeration CreditedWorkingTimes { get; set; } = new TimeFrameEnumeration();

        public bool AreAnyTimeBookingsAvailable { get; set; }

        public WorkingDayHolidayAppraisalType WorkingDayHolidayAppraisal { get; set; }

        public AllocatedWorkingDayAppraisalType AllocatedWorkingDayAppraisal { get; set; }
        public AllocatedWorkingDayAppraisalType AllocatedWorkingDayAppraisalWithoutHolidays { get; set; }

        /// <summary>
        /// Full maps to 1.0 and Half to 0.5; None and any other value give 0.0.
        /// </summary>
        public double AllocatedWorkingDayAppraisalInDays
        {
            get
            {
                switch (this.AllocatedWorkingDayAppraisal)
                {
                    case AllocatedWorkingDayAppraisalType.Full:
                        return (double) 1.0;
                    case AllocatedWorkingDayAppraisalType.Half:
                        return (double) 0.5;
                    case AllocatedWorkingDayAppraisalType.None:
                    default:
                        return (double) 0.0;
                }
            }
        }

        /// <summary>
        /// Counts allocated days only on days without bookings. For example, a Half appraisal with
        /// no bookings gives 0.5, and the same day with AreAnyTimeBookingsAvailable set gives 0.0.
        /// </summary>
        public double AllocatedWorkingDaysWithoutTimeBookingAppraisalInDays
        {
            get
            {
                if (this.AreAnyTimeBookingsAvailable)
                {
                    return (double) 0.0;
                }

                return this.AllocatedWorkingDayAppraisalInDays;
            }
        }

        public WorkedDayAppraisalType WorkedDayAppraisal { get; set; }

        /// <summary>
        /// Counts whole days only: Full gives 1 and every other value gives 0, with no half step as
        /// in the allocated appraisal.
        /// </summary>
        public int WorkedDayAppraisalInDays
        {
            get
            {
                switch (this.WorkedDayAppraisal)
                {
                    case WorkedDayAppraisalType.None:
                        return 0;
                    case WorkedDayAppraisalType.Full:
                        return 1;
                    default:
                        return 0;
                }
            }
        }

        public TimeSpan TotalOvertime { get; set; }

        public TimeSpan TotalOvertimeByConsideringAbsence { get; set; }

        /// <summary>
        /// Starts null, as do CalculatedMandatoryOvertimeDefinitions and
        /// CreditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay; only the members with
        /// initializers are preset.
        /// </summary>
        public IEnumerable<CalculatedPremiumTimeAccountCorrectionDto> CalculatedPremiumTimeAccountCorrections { get; set; }
        public TimeSpan PremiumTimeAccountCorrection { get; set; }
        public WorkingTimePeriodsForWorkingDayDto WorkingTimePeriods { get; set; }

        public PremiumEvaluationDto PremiumEvaluation { get; set; } = new PremiumEvaluationDto();

        public EvaluatedWorkingTimePeriodsDto WorkingTimePeriodsEvaluation { get; set; } = new EvaluatedWorkingTimePeriodsDto();

        public IEnumerable<CalculatedMandatoryOvertimeDefinitionDto> CalculatedMandatoryOvertimeDefinitions { get; set; }
        /// <summary>
        /// Returns zero, not null, when no mandatory overtime evaluation is assigned.
        /// </summary>
        public TimeSpan TotalMandatoryOvertime
        {
            get { return this.CalculatedMandatoryOvertime?.SummedCreditedWorkingTimes ?? TimeSpan.Zero; }
        }

        public MandatoryOvertimeEvaluationDto CalculatedMandatoryOvertime { get; set; }

        /// <summary>
        /// False when CalculatedMandatoryOvertime is null; otherwise true when it lists at least
        /// one repealed working time period violation.
        /// </summary>
        public bool IsMandatoryOvertimeUsed
        {
            get { return this.CalculatedMandatoryOvertime?.RepealedWorkingTimePeriodViolations.Any() ?? false; }
        }

        public bool IsTotalTimeEvaluated { get; set; }

        public MaximumCreditedHoursCalculationSettingsDto MaximumCreditedHoursCalculationSettings { get; set; }

        public MaximumCreditedHoursCalculationResultDto MaximumCreditedHoursCalculationResult { get; set; }
    }
}
