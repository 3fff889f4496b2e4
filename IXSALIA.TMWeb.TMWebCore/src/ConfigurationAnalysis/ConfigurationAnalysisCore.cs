/*
 * Runs a configuration analysis and gathers all findings into one ConfigurationAnalysisDto. It
 * loads contracts, contract assignments and staff. From these it derives contracts lacking any
 * work schedule and staff with no assignment up to a key date one year ahead. Checks for missing
 * staff groups and types, holiday definitions and absence causes run only when their settings flag
 * is on, and each yields null when nothing is wrong. Two module-specific analysers add their own
 * errors last. A fixed table of hideable analysis types sets IsHideable on errors and guards
 * changes to per-user visibility.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebException.License;
using IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Staff;

using Itenso.TimePeriod;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.ConfigurationAnalysis
{
	/// <inheritdoc cref = "IConfigurationAnalysisCore" />
	public class ConfigurationAnalysisCore : IConfigurationAnalysisCore
	{
		readonly IConfigurationAnalysisDataAccessor configurationAnalysisDataAccessor;
		readonly IContractCore contractCore;
		readonly IStaffCore staffCore;

		readonly IConfigurationAnalysisCoreForPayrollSystemExportDistributionModule configurationAnalysisCoreForPayrollSystemDistributionModule;
		readonly IConfigurationAnalysisCoreForShiftDistributionModule configurationAnalysisCoreForShiftDistributionModule;

		/// <summary>
		/// These three cores are resolved only when their property is first read. That happens only
		/// inside flag-guarded branches of PerformAnalysisAsync, so a disabled check never resolves
		/// its core.
		/// </summary>
		readonly Lazy<IStaffGroupCoreBase> lazyStaffGroupCoreBase;
		readonly Lazy<IHolidayCore> lazyHolidayCore;
		readonly Lazy<IAbsenceCauseCore> lazyAbsenceCauseCore;

		IStaffGroupCoreBase StaffGroupCoreBase
		{
			get
			{
				return lazyStaffGroupCoreBase.Value;
			}
		}
		IHolidayCore HolidayCore
		{
			get
			{
				return lazyHolidayCore.Value;
			}
		}
		IAbsenceCauseCore AbsenceCauseCore
		{
			get
			{
				return lazyAbsenceCauseCore.Value;
			}
		}



		public ConfigurationAnalysisCore(IConfigurationAnalysisDataAccessor configurationAnalysisDataAccessor, IContractCore contractCore, IStaffCore staffCore, IConfigurationAnalysisCoreForPayrollSystemExportDistributionModule configurationAnalysisCoreForPayrollSystemDistributionModule, IConfigurationAnalysisCoreForShiftDistributionModule configurationAnalysisCoreForShiftDistributionModule, Lazy<IStaffGroupCoreBase> lazyStaffGroupCoreBase, Lazy<IHolidayCore> lazyHolidayCore, Lazy<IAbsenceCauseCore> lazyAbsenceCauseCore)
		{
			this.configurationAnalysisDataAccessor = configurationAnalysisDataAccessor;
			this.contractCore = contractCore;
			this.staffCore = staffCore;
			this.configurationAnalysisCoreForPayrollSystemDistributionModule = configurationAnalysisCoreForPayrollSystemDistributionModule;
			this.configurationAnalysisCoreForShiftDistributionModule = configurationAnalysisCoreForShiftDistributionModule;
			this.lazyStaffGroupCoreBase = lazyStaffGroupCoreBase;
			this.lazyHolidayCore = lazyHolidayCore;
			this.lazyAbsenceCauseCore = lazyAbsenceCauseCore;
		}

		/// <inheritdoc cref = "PerformAnalysisAsync(long, ConfigurationAnalysisSettingsDto, CancellationToken)" />
		public async Task<ConfigurationAnalysisDto> PerformAnalysisAsync(long userId, ConfigurationAnalysisSettingsDto settings, CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(settings);
			var hiddenObjects = await configurationAnalysisDataAccessor.GetHiddenObjectsInConfigurationAnalysisOfUserAsync(userId, cancellationToken);

			var contracts = await contractCore.GetContractsAsync(cancellationToken);
			var contractAssignments = await contractCore.GetAllContractAssignmentsAsync(cancellationToken);
			var staff = await staffCore.GetStaffAsync(true, cancellationToken);
			IEnumerable<ConfigurationErrorDto<ContractDto>> contractConfigurationErrors = GetContractConfigurationErrors(contracts);
			IEnumerable<ConfigurationErrorDto<StaffDto>> staffWithoutAnyContractAssignmentsConfigurationErrors = GetStaffWithoutAnyContractAssignments(contractAssignments, staff);

			ConfigurationErrorDto noDefinedStaffGroupConfigurationError = null;
			ConfigurationErrorDto noDefinedStaffGroupTypeConfigurationError = null;
			// With the flag off, both staff-group errors stay null in the result, just as when
			// groups and types exist.
			if (settings.IsAnalysingStaffGroupManagement)
			{
				try
				{
					bool areAnyStaffGroupsDefined = StaffGroupCoreBase.AreAnyStaffGroupsExisting();
					bool areAnyStaffGroupTypesDefined = StaffGroupCoreBase.AreAnyStaffGroupTypesExisting();

					noDefinedStaffGroupConfigurationError = GetNoDefinedStaffGroupConfigurationError(areAnyStaffGroupsDefined);
					noDefinedStaffGroupTypeConfigurationError = GetNoDefinedStaffGroupTypeConfigurationError(areAnyStaffGroupTypesDefined);
				}
				catch (StaffGroupingDistributionModuleIsNotActivatedException)
				{
				}
			}

			ConfigurationErrorDto noDefinedHolidayDefinitionConfigurationError = null;
			if (settings.IsAnalysingMissingHolidayDefinitions)
			{
				bool isAnyHolidayDefinitionDefined = await HolidayCore.IsAnyHolidayDefinitionExistingAsync(cancellationToken);
				noDefinedHolidayDefinitionConfigurationError = GetNoDefinedHolidayDefinitionConfigurationError(isAnyHolidayDefinitionDefined);
			}

			ConfigurationErrorDto noDefinedAbsenceCauseConfigurationError = null;
			if (settings.IsAnalysingMissingAbsenceCauses)
			{
				bool isAnyAbsenceCauseDefined = await AbsenceCauseCore.IsAnyAbsenceCauseExistingAsync(cancellationToken);
				noDefinedAbsenceCauseConfigurationError = GetNoDefinedAbsenceCauseConfigurationError(isAnyAbsenceCauseDefined);
			}

			// The module analysers run unconditionally and receive the settings, so any flag
			// checks belong to them. The base implementations return empty results.
			var payrollSystemExportDistributionModuleConfigurationErrors = await configurationAnalysisCoreForPayrollSystemDistributionModule.GetConfigurationErrorsAsync(settings, cancellationToken);
			var shiftDistributionModuleConfigurationErrors = await configurationAnalysisCoreForShiftDistributionModule.GetConfigurationErrorsAsync(settings, cancellationToken);

			return new ConfigurationAnalysisDto()
			{
				ContractConfigurationErrors = contractConfigurationErrors,
				StaffWithoutAnyContractAssignmentsConfigurationErrors = staffWithoutAnyContractAssignmentsConfigurationErrors,
				NoDefinedStaffGroupConfigurationError = noDefinedStaffGroupConfigurationError,
				NoDefinedStaffGroupTypeConfigurationError = noDefinedStaffGroupTypeConfigurationError,
				NoDefinedHolidayDefinitionConfigurationError = noDefinedHolidayDefinitionConfigurationError,
				NoDefinedAbsenceCauseConfigurationError = noDefinedAbsenceCauseConfigurationError,
				ActiveContractsWithInvalidExportSettingConfigurationErrors = payrollSystemExportDistributionModuleConfigurationErrors.ActiveContractWithInvalidExportSettingsConfigurationErrors,
				InactiveContractsWithInvalidExportSettingConfigurationErrors = payrollSystemExportDistributionModuleConfigurationErrors.InactiveContractWithInvalidExportSettingsConfigurationErrors,
				ActiveShiftScheduleNotCompletelyConfiguredConfigurationErrors = shiftDistributionModuleConfigurationErrors.ActiveShiftScheduleNotCompletelyConfiguredConfigurationErrors,
			};
		}



		/// <inheritdoc cref = "GetContractConfigurationErrors(IEnumerable{ContractDto})" />
		public IEnumerable<ConfigurationErrorDto<ContractDto>> GetContractConfigurationErrors(IEnumerable<ContractDto> contracts)
		{
			// Input is validated before the loop, and hideability is looked up once for the whole
			// run rather than per contract.
			CheckUtils.EnsureNotNull(contracts);
			IList<ConfigurationErrorDto<ContractDto>> configurationErrors = new List<ConfigurationErrorDto<ContractDto>>();

			// for errors
			bool isConfigurationErrorHideable = IsAnyConfigurationErrorOfAnalaysisOfConfigurationAnalysisHideable(ConfigurationAnalysisType.AnalyseContracts);

			foreach (ContractDto singleContract in contracts)
			{
				// A contract is flagged only when both schedule Ids are null. A contract with just
				// a weekly work schedule or just a shift schedule passes.
				if (singleContract.WeeklyWorkScheduleId == null && singleContract.ShiftScheduleId == null)
				{
					var configurationError = new ConfigurationErrorDto<ContractDto>()
					{
						InvalidObject = singleContract,
						ConfigurationError = ConfigurationErrorType.ContractWorkScheduleIsNotAssigned,
						IsHidden = false,
						IsHideable = isConfigurationErrorHideable,
					};
					configurationErrors.Add(configurationError);
				}
			}

			return configurationErrors;
		}

		/// <inheritdoc cref = "GetStaffWithoutAnyContractAssignments(IEnumerable{ContractAssignmentDataDto}, IEnumerable{StaffDto})" />
		public IEnumerable<ConfigurationErrorDto<StaffDto>> GetStaffWithoutAnyContractAssignments(IEnumerable<ContractAssignmentDataDto> contractAssignments, IEnumerable<StaffDto> allStaff)
		{
			CheckUtils.EnsureNotNull(contractAssignments, allStaff);
			IList<ConfigurationErrorDto<StaffDto>> configurationErrors = new List<ConfigurationErrorDto<StaffDto>>();

			// The variable holds the current moment. The year is added on the next line, and the
			// result is converted to the time-period library's Date type.
			DateTime oneYearFromNow = DateTime.Now;
			Date oneYearFromNowItensoDate = oneYearFromNow.AddYears(1).ToItensoDate();

			// for errors
			bool isConfigurationErrorHideable = IsAnyConfigurationErrorOfAnalaysisOfConfigurationAnalysisHideable(ConfigurationAnalysisType.AnalyseStaffWithoutAnyContractAssignments);

			foreach (StaffDto singleStaff in allStaff)
			{
				// Filters the full assignment list for each staff member, so the cost grows with
				// staff count times assignment count.
				IEnumerable<ContractAssignmentDataDto> contractAssignmentsOfSingleStaff = contractAssignments.Where(x => x.StaffId == singleStaff.Id);
				ContractAssignmentsOfStaffDto contractAssignmentsOfStaff = ContractAssignmentsOfStaffDto.GenerateContractAssignmentsOfStaffDto(singleStaff.Id, contractAssignmentsOfSingleStaff);

				// A staff member is flagged when GetContractAssignmentsUntilKeyDate returns
				// nothing for the key date one year ahead. This includes staff with no assignments
				// at all.
				if (!contractAssignmentsOfStaff.GetContractAssignmentsUntilKeyDate(oneYearFromNowItensoDate).Any())
				{
					var configurationError = new ConfigurationErrorDto<StaffDto>()
					{
						InvalidObject = singleStaff,
						ConfigurationError = ConfigurationErrorType.StaffNeverHasAnyContractAssignment,
						IsHidden = false,
						IsHideable = isConfigurationErrorHideable,
					};
					configurationErrors.Add(configurationError);
				}
			}

			return configurationErrors;
		}

		/// <inheritdoc cref = "GetNoDefinedStaffGroupConfigurationError(bool)" />
		public ConfigurationErrorDto GetNoDefinedStaffGroupConfigurationError(bool isAnyStaffGroupDefined)
		{
			ConfigurationErrorDto configurationError = null;

			if (!isAnyStaffGroupDefined)
			{
				configurationError = new ConfigurationErrorDto()
				{
					ConfigurationError = ConfigurationErrorType.NoDefinedStaffGroup,
					IsHidden = false,
					IsHideable = false,
				};
			}

			return configurationError;
		}

		/// <inheritdoc cref = "GetNoDefinedStaffGroupTypeConfigurationError(bool)" />
		public ConfigurationErrorDto GetNoDefinedStaffGroupTypeConfigurationError(bool isAnyStaffGroupTypeDefined)
		{
			ConfigurationErrorDto configurationError = null;

			if (!isAnyStaffGroupTypeDefined)
			{
				configurationError = new ConfigurationErrorDto()
				{
					ConfigurationError = ConfigurationErrorType.NoDefinedStaffGroupType,
					IsHidden = false,
					IsHideable = false,
				};
			}

			return configurationError;
		}

		/// <inheritdoc cref = "GetNoDefinedHolidayDefinitionConfigurationError(bool)" />
		public ConfigurationErrorDto GetNoDefinedHolidayDefinitionConfigurationError(bool isAnyHolidayDefinitionDefined)
		{
			ConfigurationErrorDto configurationError = null;

			if (!isAnyHolidayDefinitionDefined)
			{
				configurationError = new ConfigurationErrorDto()
				{
					ConfigurationError = ConfigurationErrorType.NoDefinedHolidayDefinition,
					IsHidden = false,
					IsHideable = false,
				};
			}

			return configurationError;
		}

		/// <inheritdoc cref = "GetNoDefinedAbsenceCauseConfigurationError(bool)" />
		public ConfigurationErrorDto GetNoDefinedAbsenceCauseConfigurationError(bool isAnyAbsenceCauseExisting)
		{
			ConfigurationErrorDto configurationError = null;

			if (!isAnyAbsenceCauseExisting)
			{
				configurationError = new ConfigurationErrorDto()
				{
					ConfigurationError = ConfigurationErrorType.NoDefinedAbsenceCause,
					IsHidden = false,
					IsHideable = false,
				};
			}

			return configurationError;
		}

		/// <inheritdoc cref = "SetVisibilityOfSpecificObjectInConfigurationAnalysisAsync(long, ConfigurationAnalysisType, ConfigurationErrorType, ObjectToHideForConfigurationAnalysisType, long, bool, CancellationToken)" />
		public async Task SetVisibilityOfSpecificObjectInConfigurationAnalysisAsync(long userId, ConfigurationAnalysisType configurationAnalysisType, ConfigurationErrorType errorType, ObjectToHideForConfigurationAnalysisType objectToHideForConfigurationAnalysisType, long idOfObject, bool isVisible, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The guard runs before any write. Only analysis types that map to true in the
			// hideability table reach the data accessor, and the others throw without changing
			// anything.
			CheckIsAnyConfigurationErrorOfAnalaysisOfConfigurationAnalysisHideable(configurationAnalysisType);
			await configurationAnalysisDataAccessor.SetVisibilityOfSpecificObjectInConfigurationAnalysisOfUserAsync(userId, configurationAnalysisType, errorType, objectToHideForConfigurationAnalysisType, idOfObject, isVisible, cancellationToken);
		}



		/// <summary>
		/// Fixed table of whether an analysis type's errors may be hidden. For example,
		/// AnalyseContracts gives false and MissingPayrollSystemExportSettingsForInactiveContract
		/// gives true.
		/// </summary>
		bool IsAnyConfigurationErrorOfAnalaysisOfConfigurationAnalysisHideable(ConfigurationAnalysisType configurationAnalysisType)
		{
			switch (configurationAnalysisType)
			{
				case ConfigurationAnalysisType.AnalyseContracts:
				case ConfigurationAnalysisType.AnalyseStaffWithoutAnyContractAssignments:
				case ConfigurationAnalysisType.MissingPayrollSystemExportSettingsForActiveContract:
					return false;

				case ConfigurationAnalysisType.MissingPayrollSystemExportSettingsForInactiveContract:
					return true;

				// Any analysis type not listed throws NotSupportedException, both when building
				// errors and when setting visibility. New analysis types therefore need a case
				// here.
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Turns a false from the table into a domain-specific exception. Types missing from the
		/// table still surface as NotSupportedException from the lookup.
		/// </summary>
		void CheckIsAnyConfigurationErrorOfAnalaysisOfConfigurationAnalysisHideable(ConfigurationAnalysisType configurationAnalysisType)
		{
			bool isAnalysisOfConfigurationAnalysisHideable = IsAnyConfigurationErrorOfAnalaysisOfConfigurationAnalysisHideable(configurationAnalysisType);
			if (!isAnalysisOfConfigurationAnalysisHideable)
			{
				throw new ConfigurationErrorOfAnalysisOfConfigurationAnalysisIsNotHideableException();
			}
		}
	}
}
