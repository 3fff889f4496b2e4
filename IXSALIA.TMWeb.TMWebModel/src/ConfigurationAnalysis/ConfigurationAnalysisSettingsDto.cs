/*
 * Flags that switch optional checks of the configuration analysis on or off; as plain bools they
 * all start false, so a new instance selects none of them.
 */
namespace IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis
{
    /// <summary>
    /// Selects which optional parts of the configuration analysis are performed.
    /// </summary>
    public class ConfigurationAnalysisSettingsDto
    {
        public bool IsAnalysingStaffGroupManagement { get; set; }

        public bool IsAnalysingMissingHolidayDefinitions { get; set; }

        public bool IsAnalysingMissingAbsenceCauses { get; set; }

        /// <summary>
        /// Active and inactive contracts are switched separately.
        /// </summary>
        public bool IsAnalysingActiveContractsWithInvalidExportSetting { get; set; }

        public bool IsAnalysingInactiveContractsWithInvalidExportSetting { get; set; }

        public bool IsAnalysingActiveShiftSchedulesRegardingCompletelyConfiguredStatus { get; set; }
    }
}
