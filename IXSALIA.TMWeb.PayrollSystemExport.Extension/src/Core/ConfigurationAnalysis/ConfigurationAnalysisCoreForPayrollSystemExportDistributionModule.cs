/*
 * Finds contracts whose export settings for the configured payroll system call for export but
 * carry no export definition, and reports them as configuration errors split into active and
 * inactive groups. GetConfigurationErrorsAsync first reads the configured payroll system and stops
 * with an empty result when there is none. Otherwise it splits all contracts into active ones
 * (referenced by the current working day definitions of staff fetched with staffActivity true) and
 * the rest. Each group is then checked only if its settings flag is on. Both groups go through the
 * same per-contract test and differ only in the error type attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Contract;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.ConfigurationAnalysis
{
    public class ConfigurationAnalysisCoreForPayrollSystemExportDistributionModule : IConfigurationAnalysisCoreForPayrollSystemExportDistributionModule
    {
        private readonly IStaffCore staffCore;
        private readonly IContractCore contractCore;
        private readonly IContractAnalysisCore contractAnalysisCore;
        private readonly IExportDefinitionsOfContractCore exportDefinitionsOfContractCore;
        private readonly IPayrollSystemConfigurationCore payrollSystemConfigurationCore;

        public ConfigurationAnalysisCoreForPayrollSystemExportDistributionModule(
            IStaffCore staffCore,
            IContractCore contractCore,
            IContractAnalysisCore contractAnalysisCore,
            IExportDefinitionsOfContractCore exportDefinitionsOfContractCore,
            IPayrollSystemConfigurationCore payrollSystemConfigurationCore
        )
        {
            this.staffCore = staffCore;
            this.contractCore = contractCore;
            this.contractAnalysisCore = contractAnalysisCore;
            this.exportDefinitionsOfContractCore = exportDefinitionsOfContractCore;
            this.payrollSystemConfigurationCore = payrollSystemConfigurationCore;
        }

        public async Task<ConfigurationErrorsOfPayrollDistributionModuleDto> GetConfigurationErrorsAsync(
            ConfigurationAnalysisSettingsDto settings,
            CancellationToken cancellationToken = default(CancellationToken)
        )
        {
            CheckUtils.EnsureNotNull(settings);

            var configuredPayrollSystemOrNull = await this.payrollSystemConfigurationCore
                .GetConfiguredPayrollSystemAsync(cancellationToken);

            // Without a configured payroll system there is no system to look up export settings
            // for, so a DTO is returned with neither error collection assigned here.
            if (configuredPayrollSystemOrNull == null)
            {
                return new ConfigurationErrorsOfPayrollDistributionModuleDto();
            }

            // Contracts are loaded and partitioned even when both analysis flags are off, since
            // the split happens before the flags are read.
            var (activeContracts, inactiveContracts) = await this.GetActiveAndInactiveContractsAsync(
                    cancellationToken
                );

            // A disabled check yields an empty sequence rather than null, so callers can enumerate
            // both properties without a null check.
            var activeContractConfigurationErrors = settings.IsAnalysingActiveContractsWithInvalidExportSetting
                ? this.GenerateActiveContractsWithInvalidExportSettingConfigurationErrors(
                    activeContracts,
                    configuredPayrollSystemOrNull.Value
                )
                : Enumerable.Empty<ConfigurationErrorDto<ContractDto>>();

            var inactiveContractConfigurationErrors = settings.IsAnalysingInactiveContractsWithInvalidExportSetting
                ? this.GenerateInactiveContractsWithInvalidExportSettingConfigurationErrors(
                    inactiveContracts,
                    configuredPayrollSystemOrNull.Value
                )
                : Enumerable.Empty<ConfigurationErrorDto<ContractDto>>();

            return new ConfigurationErrorsOfPayrollDistributionModuleDto
            {
                ActiveContractWithInvalidExportSettingsConfigurationErrors = activeContractConfigurationErrors,
                InactiveContractWithInvalidExportSettingsConfigurationErrors = inactiveContractConfigurationErrors,
            };
        }

        /// <summary>
        /// Active contracts: contracts referenced by the current working day definitions of active staff.
        /// Other contracts: inactive contracts
        /// </summary>
        private async Task<(
            IEnumerable<ContractDto> activeContracts,
            IEnumerable<ContractDto> notActiveContracts
        )> GetActiveAndInactiveContractsAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only staff ids fetched with staffActivity true feed the working day lookup, so
            // contracts used solely by other staff end up in the inactive group.
            var staffIds = await this.staffCore.GetIdsOfStaffAsync(staffActivity: true, cancellationToken);
            var allContracts = await this.contractCore.GetContractsAsync(cancellationToken);
            // The lookup uses the local DateTime.Now, so the active/inactive split depends on the
            // moment the analysis runs.
            var allWorkingDayDefinitions =
                await this.contractAnalysisCore.GetWorkingDayDefinitionsOfTimestampAsync(
                    staffIds,
                    timestamp: DateTime.Now,
                    cancellationToken
                );

            // Definitions without a contract are dropped, and contracts are de-duplicated by
            // ContractId. For example, definitions referencing contracts 7, 7 and 9 give two
            // active contracts, 7 and 9. ToList materialises the result so the All check below
            // does not re-run this query for every contract.
            var activeContracts = allWorkingDayDefinitions
                .Where(workingDayDefinition => workingDayDefinition.Contract != null)
                .Select(workingDayDefinition => workingDayDefinition.Contract).Distinct(
                    contract => contract.ContractId
                ).ToList();
            // A contract is inactive when its ContractId matches no active contract, which costs
            // active count times total count comparisons. For example, with contracts 5, 7 and 9
            // and active {7, 9}, only 5 is inactive. An active contract missing from
            // GetContractsAsync still appears in the active list.
            var notActiveContracts = allContracts
                .Where(
                    contract =>
                        activeContracts.All(activeContract => activeContract.ContractId != contract.ContractId)
                ).ToList();

            return (activeContracts, notActiveContracts);
        }

        /// <summary>
        /// Runs the shared export-setting test on each active contract and wraps every failing one
        /// in an ActiveContractWithInvalidExportSettings error. These errors are marked as not
        /// hideable.
        /// </summary>
        private IEnumerable<ConfigurationErrorDto<ContractDto>>
        GenerateActiveContractsWithInvalidExportSettingConfigurationErrors(
            IEnumerable<ContractDto> activeContracts,
            PayrollSystemType configuredPayrollSystem
        )
        {
            CheckUtils.EnsureNotNull(activeContracts);

            // A new list is built on each call, so the returned sequence is not shared with any
            // other state.
            IList<ConfigurationErrorDto<ContractDto>> activeContractsWithInvalidExportSettings =
                new List<ConfigurationErrorDto<ContractDto>>();

            foreach (ContractDto contract in activeContracts)
            {
                var containsInvalidExportSetting = this.HasContractInvalidExportSettings(
                    contract,
                    configuredPayrollSystem
                );
                if (containsInvalidExportSetting)
                {
                    ConfigurationErrorDto<ContractDto> activeContractConfigurationError = new ConfigurationErrorDto<ContractDto>
                    {
                        InvalidObject = contract,
                        ConfigurationError = ConfigurationErrorType
                            .ActiveContractWithInvalidExportSettings,
                        IsHideable = false,
                    };

                    activeContractsWithInvalidExportSettings.Add(activeContractConfigurationError);
                }
            }

            return activeContractsWithInvalidExportSettings;
        }

        /// <summary>
        /// Mirrors the active-contract method but tags failures as
        /// InactiveContractWithInvalidExportSettings. Keeping it separate lets the two error types
        /// be reported in different result properties.
        /// </summary>
        private IEnumerable<ConfigurationErrorDto<ContractDto>>
        GenerateInactiveContractsWithInvalidExportSettingConfigurationErrors(
            IEnumerable<ContractDto> inactiveContracts,
            PayrollSystemType configuredPayrollSystem
        )
        {
            CheckUtils.EnsureNotNull(inactiveContracts);

            IList<ConfigurationErrorDto<ContractDto>> inactiveContractsWithInvalidExportSettings =
                new List<ConfigurationErrorDto<ContractDto>>();

            foreach (ContractDto contract in inactiveContracts)
            {
                var containsInvalidExportSetting = this.HasContractInvalidExportSettings(
                    contract,
                    configuredPayrollSystem
                );
                if (containsInvalidExportSetting)
                {
                    ConfigurationErrorDto<ContractDto> inactiveContractConfigurationError =
                        new ConfigurationErrorDto<ContractDto>
                        {
                            InvalidObject = contract,
                            ConfigurationError = ConfigurationErrorType
                                .InactiveContractWithInvalidExportSettings,
                            IsHideable = false,
                        };

                    inactiveContractsWithInvalidExportSettings.Add(inactiveContractConfigurationError);
                }
            }

            return inactiveContractsWithInvalidExportSettings;
        }

        /// <summary>
        /// A contract counts as invalid only when its settings for the given payroll system request
        /// export but no export definition is attached.
        /// </summary>
        private bool HasContractInvalidExportSettings(
            ContractDto contract,
            PayrollSystemType configuredPayrollSystem
        )
        {
            CheckUtils.EnsureNotNull(contract);

            // This lookup is synchronous and made once per contract, so its cost grows with the
            // number of contracts analysed.
            var contractCommonExportSettings = this.exportDefinitionsOfContractCore.GetExportSettingsOfContract(
                contract.ContractId,
                configuredPayrollSystem
            );

            // Examples: with ShouldExport false and a null definition, the result is false,
            // because nothing is exported. With ShouldExport true and a definition set, the result
            // is false. Only ShouldExport true with a null definition returns true.
            return contractCommonExportSettings.ShouldExport && contractCommonExportSettings.ExportDefinition == null;
        }
    }
}
