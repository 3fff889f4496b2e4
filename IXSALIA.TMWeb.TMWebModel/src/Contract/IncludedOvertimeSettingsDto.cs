using System;

namespace IXSALIA.TMWeb.TMWebModel.Contract
{
    /// <summary>
    /// Overtime per month that is included in the salary and therefore taken off the time account.
    /// </summary>
    public class IncludedOvertimeSettingsDto
    {
        public IncludedOvertimeSettingsDto()
        {
        }

        public TimeSpan Value { get; set; }

        public string Comment { get; set; }
    }
}
