/*
 * Builds the configuration-error report for the shift distribution module.
 * GetConfigurationErrorsAsync reads one settings flag. Only when that flag is set does it ask the
 * shift schedule core for the schedules used in contracts and run each one through
 * IsShiftScheduleCompletelyConfigured. Each schedule that fails the check becomes a non-hideable
 * error in the returned DTO. The class keeps no state apart from the injected core.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core.ConfigurationAnalysis
{
	public class ConfigurationAnalysisCoreForShiftDistributionModule : IConfigurationAnalysisCoreForShiftDistributionModule
	{
		private readonly IShiftScheduleCore shiftScheduleCore;

		public ConfigurationAnalysisCoreForShiftDistributionModule(IShiftScheduleCore shiftScheduleCore)
		{
			this.shiftScheduleCore = shiftScheduleCore;
		}

		public async Task<ConfigurationErrorsOfShiftDistributionModuleDto> GetConfigurationErrorsAsync(ConfigurationAnalysisSettingsDto settings, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(settings);

			// With the flag off, the shift schedule core is never called and the property gets an
			// empty sequence rather than null, so consumers can enumerate it without a null check.
			var activeShiftScheduleNotCompletelyConfiguredConfigurationErrors = settings.IsAnalysingActiveShiftSchedulesRegardingCompletelyConfiguredStatus
				? await GenerateActiveShiftScheduleNotCompletelyConfiguredConfigurationErrorsAsync(cancellationToken)
				: Enumerable.Empty<ConfigurationErrorDto<MinimalShiftScheduleDto>>()
			;

			return new ConfigurationErrorsOfShiftDistributionModuleDto()
			{
				ActiveShiftScheduleNotCompletelyConfiguredConfigurationErrors = activeShiftScheduleNotCompletelyConfiguredConfigurationErrors
			};
		}

		private async Task<IEnumerable<ConfigurationErrorDto<MinimalShiftScheduleDto>>> GenerateActiveShiftScheduleNotCompletelyConfiguredConfigurationErrorsAsync(CancellationToken cancellationToken = default)
		{
			IList<ConfigurationErrorDto<MinimalShiftScheduleDto>> configurationErrors = new List<ConfigurationErrorDto<MinimalShiftScheduleDto>>();

			var shiftSchedulesUsedInContracts = await shiftScheduleCore.GetAllUsedInContractsAsync(cancellationToken) ;

			foreach (var shiftSchedule in shiftSchedulesUsedInContracts)
			{
				// A schedule fails when at least one child in any of its three collections has
				// IsCompletelyConfigured false. For example, two complete shift groups plus one
				// incomplete sequence definition give exactly one error for that schedule. A
				// schedule whose collections are all empty counts as complete, because Any returns
				// false on an empty sequence.
				if (!IsShiftScheduleCompletelyConfigured(shiftSchedule))
				{
					var configurationErrorType = new ConfigurationErrorDto<MinimalShiftScheduleDto>()
					{
						InvalidObject = shiftSchedule.ToMinimalDto(),
						ConfigurationError = ConfigurationErrorType.ActiveShiftScheduleNotCompletelyConfigured,
						IsHideable = false
					};
					configurationErrors.Add(configurationErrorType);
				}
			}
			return configurationErrors;
		}

		private bool IsShiftScheduleCompletelyConfigured(TMWebShift.Extension.Model.Schedule.ShiftScheduleDto shiftSchedule)
		{
			if (shiftSchedule.DailyShiftSchedules.Any(x => !x.IsCompletelyConfigured)
					|| shiftSchedule.ShiftGroups.Any(x => !x.IsCompletelyConfigured)
					|| shiftSchedule.ShiftSequenceDefinitions.Any(x => !x.IsCompletelyConfigured))
			{
				return false;
			}

			return true;
		}
	}
}
