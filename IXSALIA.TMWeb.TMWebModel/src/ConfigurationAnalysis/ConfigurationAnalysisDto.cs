/*
 * Bundles the findings of one configuration analysis: the lists hold errors tied to a contract,
 * staff member or shift schedule, while the single errors stand for a condition of the whole
 * configuration.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis
{
    /// <summary>
    /// Result of the configuration analysis. A single error that is null was not found (or not analysed).
    /// </summary>
    public class ConfigurationAnalysisDto
    {
        /// <summary>
        /// One entry per faulty contract, each naming that contract in InvalidObject.
        /// </summary>
        public IEnumerable<ConfigurationErrorDto<ContractDto>> ContractConfigurationErrors { get; set; }

        public IEnumerable<ConfigurationErrorDto<StaffDto>> StaffWithoutAnyContractAssignmentsConfigurationErrors { get; set; }

        /// <summary>
        /// Single errors carry no object, only their type and hide flags.
        /// </summary>
        public ConfigurationErrorDto NoDefinedStaffGroupConfigurationError { get; set; }

        public ConfigurationErrorDto NoDefinedStaffGroupTypeConfigurationError { get; set; }

        public ConfigurationErrorDto NoDefinedHolidayDefinitionConfigurationError { get; set; }

        public ConfigurationErrorDto NoDefinedAbsenceCauseConfigurationError { get; set; }

        /// <summary>
        /// Export-setting errors are kept in two lists, one for active and one for inactive
        /// contracts.
        /// </summary>
        public IEnumerable<ConfigurationErrorDto<ContractDto>> ActiveContractsWithInvalidExportSettingConfigurationErrors { get; set; }

        public IEnumerable<ConfigurationErrorDto<ContractDto>> InactiveContractsWithInvalidExportSettingConfigurationErrors { get; set; }

        public IEnumerable<ConfigurationErrorDto<MinimalShiftScheduleDto>> ActiveShiftScheduleNotCompletelyConfiguredConfigurationErrors { get; set; }
    }
}
