/*
 * Supplies a default shift-schedule analyser that reports no error. It ignores its settings and
 * token and returns a completed task with a new, default-constructed result DTO.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis;

using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.ConfigurationAnalysis
{
	/// <inheritdoc cref = "IConfigurationAnalysisCoreForShiftDistributionModule" />
	public class BaseConfigurationAnalysisCoreForShiftDistributionModule : IConfigurationAnalysisCoreForShiftDistributionModule
	{
		/// <inheritdoc cref = "IConfigurationAnalysisCoreForShiftDistributionModule.GetConfigurationErrorsAsync(ConfigurationAnalysisSettingsDto, CancellationToken)" />
		public Task<ConfigurationErrorsOfShiftDistributionModuleDto> GetConfigurationErrorsAsync(ConfigurationAnalysisSettingsDto settings, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The result's error collection is whatever the DTO initialises, because no shift
			// schedules are inspected here.
			return Task.FromResult(new ConfigurationErrorsOfShiftDistributionModuleDto());
		}
	}
}
