using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Calculation
{
    /// <summary>
    /// A configuration of a premium whose base is a time span (overtime, working day total time).
    /// From and To restrict the premium to a range of that time span; null means no restriction on that side.
    /// </summary>
    public class DefinedTimeSpanBasedPremiumConfigurationDto
    {
        public DefinedTimeSpanBasedPremiumConfigurationDto(TimeSpan? from, TimeSpan? to, double percentalPremium, PremiumWeekdaysAssignmentDto weekdaysAssignment)
        {
            From = from;
            To = to;
            PercentalPremium = percentalPremium;
            WeekdaysAssignment = weekdaysAssignment;
        }

        public TimeSpan? From { get; }

        public TimeSpan? To { get; }

        public double PercentalPremium { get; }

        public PremiumWeekdaysAssignmentDto WeekdaysAssignment { get; }

        public bool IsOvertimeRangeSet => From.HasValue || To.HasValue;

        /// <summary>
        /// Lays the range onto a moment, so that it can be intersected with a time span laid onto the same moment.
        /// Example: the range 2h to 4h on 1 Jan 2000 00:00 gives 1 Jan 02:00 to 04:00; without To the frame is open-ended.
        /// </summary>
        public ITimeFrame GenerateTimeFrameFromRange(DateTime baseDateTime)
        {
            DateTime start = baseDateTime + (From ?? TimeSpan.Zero);
            DateTime end = To.HasValue ? baseDateTime + To.Value : DateTime.MaxValue;

            return new TimeFrame(start, end);
        }
    }
}
