using System;

namespace IXSALIA.TMWeb.TMWebModel.Configuration
{
    /// <summary>
    /// Settings of the daily automatic recalculation of time balances; TimeOfDay null means no time is set.
    /// </summary>
    public class AutomaticallyRecalculatingTimeBalancesSettingsDto
    {
        public bool IsActivated { get; set; }

        public TimeSpan? TimeOfDay { get; set; }
    }
}
