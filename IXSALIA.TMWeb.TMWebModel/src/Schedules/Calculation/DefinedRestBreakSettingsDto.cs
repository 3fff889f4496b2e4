using System;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Calculation
{
    /// <summary>
    /// Which earlier breaks count towards a break rule: all of them, or only rest breaks of at least MinimumDuration.
    /// </summary>
    public class DefinedRestBreakSettingsDto
    {
        public bool IsConsideringAllBreaks { get; set; }

        public TimeSpan MinimumDuration { get; set; }
    }
}
