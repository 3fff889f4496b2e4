/*
 * Gathers the inputs for calculating one staff member's working day: the definition, bookings,
 * absences, time account corrections, mandatory overtime, month context and previously evaluated
 * days of the month. Most members are plain settable properties. The computed ones derive
 * holidays, grouped holiday appraisals and availability flags from the stored inputs on every
 * read. Date and StaffId are stored separately from WorkingDayDefinition, and nothing here keeps
 * them in step.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public class WorkingDayCalculationBaseDto
    {
        public WorkingDayCalculationBaseDto() { }
        public Date Date { get; set; }

        public long StaffId { get; set; }

        /// <summary>
        /// Only GlobalEvaluationParameters gets a default instance; the other reference-typed
        /// inputs start null.
        /// </summary>
        public GlobalEvaluationParametersDto GlobalEvaluationParameters { get; set; } = new GlobalEvaluationParametersDto();

        public WorkingDayDefinitionDto WorkingDayDefinition { get; set; }

        public IEnumerable<CalculationTimeBookingDto> TimeBookings { get; set; }

        public IEnumerable<ITimeFrame> BookingTimeFrames { get; set; }

        /// <summary>
        /// Returns an empty sequence rather than null when there is no definition or the definition
        /// has no holidays.
        /// </summary>
        public IEnumerable<HolidayOfStaffDto> Holidays
        {
            get { return this.WorkingDayDefinition?.Holidays ?? Enumerable.Empty<HolidayOfStaffDto>(); }
        }

        /// <summary>
        /// Builds a new dictionary on each read, so changes to the result are not kept. Appraisals
        /// are grouped by holiday date in enumeration order, with duplicates kept; for example, two
        /// holidays on one date with appraisals A and B give one key that maps to the list A, B.
        /// Each holiday must have a non-null Definition.
        /// </summary>
        public IDictionary<Itenso.TimePeriod.Date, System.Collections.Generic.IList<HolidayAppraisal>> HolidayAppraisals
        {
            get
            {
                var holidayAppraisals = new Dictionary<Itenso.TimePeriod.Date, System.Collections.Generic.IList<HolidayAppraisal>>();
                foreach (HolidayOfStaffDto holiday in this.Holidays)
                {
                    if (holidayAppraisals.TryGetValue(holiday.Date, out System.Collections.Generic.IList<HolidayAppraisal> holidayAppraisal))
                    {
                        holidayAppraisal.Add(holiday.Definition.Appraisal);
                    }
                    else
                    {
                        holidayAppraisals.Add(holiday.Date,
                            new System.Collections.Generic.List<HolidayAppraisal>() { holiday.Definition.Appraisal });
                    }
                }

                return holidayAppraisals;
            }

        }

        public IEnumerable<AbsenceDto> AbsencesForAbsenceEvaluation { get; set; }

        public IEnumerable<CalculationVariableTimeAccountCorrectionDto> VariableTimeAccountCorrections { get; set; }

        public CalculationFixedTimeAccountCorrectionDto FixedTimeAccountCorrection { get; set; }

        public IEnumerable<CalculationAutoVariableTimeAccountCorrectionDto> AutoVariableTimeAccountCorrections { get; set; }

        public IEnumerable<CalculationAutoFixedTimeAccountCorrectionDto> AutoFixedTimeAccountCorrections { get; set; }

        public CalculationAutoIncludedOvertimeTimeAccountCorrectionDto AutoIncludedOvertimeTimeAccountCorrection { get; set; }

        /// <summary>
        /// True when either auto correction list is non-null and non-empty; a null list counts as
        /// having no entries.
        /// </summary>
        public bool AreAutoFixedOrVariableTimeAccountCorrectionsAvailable
        {
            get { return (this.AutoVariableTimeAccountCorrections?.Any() ?? false) || (this.AutoFixedTimeAccountCorrections?.Any() ?? false); }
        }

        public bool AreAutoIncludedOvertimeTimeAccountCorrectionsAvailable
        {
            get { return this.AutoIncludedOvertimeTimeAccountCorrection != null; }
        }

        /// <summary>
        /// Set independently of WorkingDayDefinitionDto, which computes its own ValidityTimePeriod
        /// from the adjusted bounds.
        /// </summary>
        public ITimeFrame ValidityTimePeriod { get; set; }

        public TimeSpan? BalanceOfPreviousWorkingDay { get; set; }

        /// <summary>
        /// Defaults to false here, whereas OverallWorkingDayCalculationCompositionSettingsDto
        /// defaults its flag of the same name to true.
        /// </summary>
        public bool IsEvaluatingBreaksDependently { get; set; }
        public IEnumerable<CalculationMandatoryOvertimeDto> MandatoryOvertimes { get; set; }
        /// <summary>
        /// False when there is no relevant work schedule. Otherwise all three conditions must hold:
        /// some mandatory overtime evaluates working times on non-working days, the schedule is not
        /// a working day, and the schedule does not itself evaluate on non-working days. A null
        /// MandatoryOvertimes gives false.
        /// </summary>
        public bool IsMandatoryOvertimeUsedOnNonWorkingDay
        {
            get
            {
                var workSchedule = this.WorkingDayDefinition?.RelevantWorkSchedule;
                if (workSchedule is null)
                {
                    return false;
                }

                return this.MandatoryOvertimes?.Any(x => x.EvaluateWorkingTimesOnNonWorkingDay) == true
                    && !workSchedule.IsWorkingDay
                    && !workSchedule.IsEvaluatingOnNonWorkingDay;
            }
        }

        public MonthDefinitionDto MonthDefinition { get; set; }

        public IEnumerable<EvaluatedWorkingDayDto> PreviousEvaluatedWorkingDaysOfMonth { get; set; }
    }
}
