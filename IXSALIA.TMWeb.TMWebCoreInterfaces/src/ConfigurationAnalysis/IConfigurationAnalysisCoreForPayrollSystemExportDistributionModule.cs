/*
 * Offers one asynchronous query that takes analysis settings, with no user id, and yields the
 * payroll distribution module's configuration errors.
 */
using IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.ConfigurationAnalysis
{
    public interface IConfigurationAnalysisCoreForPayrollSystemExportDistributionModule
    {
        Task<ConfigurationErrorsOfPayrollDistributionModuleDto> GetConfigurationErrorsAsync(ConfigurationAnalysisSettingsDto settings, CancellationToken cancellationToken = default);
    }
}
