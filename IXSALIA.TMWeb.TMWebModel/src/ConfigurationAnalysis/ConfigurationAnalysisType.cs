/*
 * Kinds of configuration analysis, numbered 1 to 6: weekly work schedules, contracts, gaps in
 * staff contract assignments, and payroll export settings for active or inactive contracts.
 */
namespace IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis
{
    public enum ConfigurationAnalysisType
    {
        AnalyseWeeklyWorkSchedules = 1,
        AnalyseContracts = 2,
        AnalyseStaffWithoutAnyContractAssignments = 3,
        AnalyseStaffWithOccasionallyMissingContractAssignments = 4,
        MissingPayrollSystemExportSettingsForActiveContract = 5,
        MissingPayrollSystemExportSettingsForInactiveContract = 6,
    }
}
