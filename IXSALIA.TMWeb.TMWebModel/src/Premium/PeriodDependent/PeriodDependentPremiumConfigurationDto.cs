using System;

namespace IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent
{
    /// <summary>
    /// A configuration of a period dependent premium: a range of times of day (e.g. 22:00 to 06:00,
    /// a To not after From runs over midnight) on the assigned weekdays.
    /// </summary>
    public class PeriodDependentPremiumConfigurationDto
    {
        public TimeSpan From { get; set; }

        public TimeSpan To { get; set; }

        public double PercentalPremium { get; set; }

        public PremiumWeekdaysAssignmentDto WeekdaysAssignment { get; set; }
    }
}
