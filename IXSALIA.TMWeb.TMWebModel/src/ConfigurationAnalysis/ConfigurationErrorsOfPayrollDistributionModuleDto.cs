using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.Contract;

namespace IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis
{
    /// <summary>
    /// Configuration errors found by the payroll system export distribution module; empty when nothing was analysed.
    /// </summary>
    public class ConfigurationErrorsOfPayrollDistributionModuleDto
    {
        public IEnumerable<ConfigurationErrorDto<ContractDto>> ActiveContractWithInvalidExportSettingsConfigurationErrors { get; set; } = Enumerable.Empty<ConfigurationErrorDto<ContractDto>>();

        public IEnumerable<ConfigurationErrorDto<ContractDto>> InactiveContractWithInvalidExportSettingsConfigurationErrors { get; set; } = Enumerable.Empty<ConfigurationErrorDto<ContractDto>>();
    }
}
