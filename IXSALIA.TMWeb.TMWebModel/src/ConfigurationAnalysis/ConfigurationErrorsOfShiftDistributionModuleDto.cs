using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;

namespace IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis
{
    /// <summary>
    /// Configuration errors found by the shift distribution module; empty when nothing was analysed.
    /// </summary>
    public class ConfigurationErrorsOfShiftDistributionModuleDto
    {
        public IEnumerable<ConfigurationErrorDto<MinimalShiftScheduleDto>> ActiveShiftScheduleNotCompletelyConfiguredConfigurationErrors { get; set; } = Enumerable.Empty<ConfigurationErrorDto<MinimalShiftScheduleDto>>();
    }
}
