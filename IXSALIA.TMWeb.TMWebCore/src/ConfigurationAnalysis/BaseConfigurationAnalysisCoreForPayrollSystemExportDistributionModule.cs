/*
 * Supplies a default payroll-export analyser that never reports any error. It ignores the settings
 * and the token and returns an already completed task holding a newly constructed result DTO.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis;

using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.ConfigurationAnalysis
{
	/// <inheritdoc cref = "IConfigurationAnalysisCoreForPayrollSystemExportDistributionModule" />
	public class BaseConfigurationAnalysisCoreForPayrollSystemExportDistributionModule : IConfigurationAnalysisCoreForPayrollSystemExportDistributionModule
	{
		/// <inheritdoc cref = "IConfigurationAnalysisCoreForPayrollSystemExportDistributionModule.GetConfigurationErrorsAsync(ConfigurationAnalysisSettingsDto, CancellationToken)" />
		public Task<ConfigurationErrorsOfPayrollDistributionModuleDto> GetConfigurationErrorsAsync(ConfigurationAnalysisSettingsDto settings, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The error collections hold whatever the DTO's constructor leaves in them. No work or
			// I/O happens, so cancellation has no effect.
			return Task.FromResult(new ConfigurationErrorsOfPayrollDistributionModuleDto());
		}
	}
}
