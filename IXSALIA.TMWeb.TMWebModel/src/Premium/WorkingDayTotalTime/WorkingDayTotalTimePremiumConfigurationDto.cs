using System;

namespace IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime
{
    /// <summary>
    /// A configuration of a working day total time premium. From and To restrict the premium to a range of the
    /// total time (e.g. from the 8th to the 10th hour); null means no restriction on that side.
    /// </summary>
    public class WorkingDayTotalTimePremiumConfigurationDto
    {
        public TimeSpan? From { get; set; }

        public TimeSpan? To { get; set; }

        public double PercentalPremium { get; set; }

        public PremiumWeekdaysAssignmentDto WeekdaysAssignment { get; set; }
    }
}
