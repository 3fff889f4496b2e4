using System;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Evaluation
{
    /// <summary>
    /// A configuration of an overtime premium. From and To restrict the premium to a range of the overtime
    /// (e.g. from the 2nd to the 4th hour of overtime); null means no restriction on that side.
    /// </summary>
    public class OvertimePremiumConfigurationDto
    {
        public TimeSpan? From { get; set; }

        public TimeSpan? To { get; set; }

        public double PercentalPremium { get; set; }

        public PremiumWeekdaysAssignmentDto WeekdaysAssignment { get; set; }
    }
}
