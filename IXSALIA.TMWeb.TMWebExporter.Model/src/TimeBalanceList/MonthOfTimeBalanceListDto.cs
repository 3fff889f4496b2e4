/*
 * One month of a time balance list. It holds the year and month, a premium evaluation, the weeks
 * with their days, and month-level values for the same time figures each day carries, apart from
 * the day's Balance.
 */
using System;
using System.Collections.Generic;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList
{
    public class MonthOfTimeBalanceListDto : IGenericTimeSpansContainer
    {
        public MonthOfTimeBalanceListDto()
        {
            // Only the premium evaluation is created up front. Weeks stays null until assigned,
            // whereas the day type starts its collections empty.
            PremiumEvaluation = new PremiumEvaluationOfTimeBalanceListDto();
        }

        public Eq3Year Year { get; set; }

        public YearMonth YearMonth { get; set; }

        public PremiumEvaluationOfTimeBalanceListDto PremiumEvaluation { get; set; }

        public IEnumerable<WeekOfTimeBalanceListDto>? Weeks { get; set; }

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
