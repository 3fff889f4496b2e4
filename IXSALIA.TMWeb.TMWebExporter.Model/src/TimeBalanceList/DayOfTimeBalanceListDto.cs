/*
 * Represents one day of the time balance list. It holds the day's booking pairs, evaluated
 * absences, holiday appraisals, validity and chronological state, premium evaluation, optional
 * shift schedule, and the day's time figures. Days sit inside weeks, and weeks sit inside a month.
 * The time spans from TotalBookedWorkingTimes through MandatoryOvertime match the month type's
 * members, and both types implement IGenericTimeSpansContainer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IXSALIA.TMWeb.TMWebExporter.Model.Absence;
using IXSALIA.TMWeb.TMWebExporter.Model.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebExporter.Model.Holiday;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList
{
    public class DayOfTimeBalanceListDto : IGenericTimeSpansContainer
    {
        /// <summary>
        /// Every collection starts empty and the premium evaluation starts as a new object, so
        /// readers can enumerate and dereference them without null checks unless a caller later
        /// assigns null.
        /// </summary>
        public DayOfTimeBalanceListDto()
        {
            TimeBookingPairs = Enumerable.Empty<TimeBookingPairOfTimeBalanceListDto>();
            EvaluatedAbsences = Enumerable.Empty<EvaluatedAbsenceOfTimeBalanceListDayDto>();
            HolidayAppraisals = Enumerable.Empty<HolidayAppraisalType>();
            PremiumEvaluation = new PremiumEvaluationOfTimeBalanceListDto();
        }

        public IEnumerable<TimeBookingPairOfTimeBalanceListDto> TimeBookingPairs { get; set; }

        public Date Date { get; set; }

        public bool IsRelevant { get; set; }

        public IEnumerable<EvaluatedAbsenceOfTimeBalanceListDayDto> EvaluatedAbsences { get; set; }

        public IEnumerable<HolidayAppraisalType> HolidayAppraisals { get; set; }

        public WorkingDayValidityType Validity { get; set; }

        public WorkingDayChronologicalStateType ChronologicalState { get; set; }

        public PremiumEvaluationOfTimeBalanceListDto PremiumEvaluation { get; set; }

        /// <summary>
        /// Stays null when no shift schedule is attached, because the constructor leaves it unset.
        /// </summary>
        public DailyShiftScheduleInfoDto? DailyShiftScheduleInfo { get; set; }

        /// <summary>
        /// Only the day type has this member; the month type has no Balance.
        /// </summary>
        public TimeSpan Balance { get; set; }

        public TimeSpan TotalBookedWorkingTimes { get; set; }

        public TimeSpan TotalBookedWorkingTimesDeduction { get; set; }

        public TimeSpan TotalTime { get; set; }

        public TimeSpan AllocatedTime { get; set; }

        public TimeSpan BookedBreaks { get; set; }

        public TimeSpan BreakCorrection { get; set; }

        public TimeSpan TotalBreaksTime { get; set; }

        public TimeSpan WorkingTimesCorrection { get; set; }

        public TimeSpan AbsenceTime { get; set; }

        public TimeSpan BalanceChangeWithoutTimeAccountCorrection { get; set; }

        public TimeSpan TimeAccountCorrection { get; set; }

        public TimeSpan OfficialAbsenceTime { get; set; }

        public TimeSpan MandatoryOvertime { get; set; }
    }
}
