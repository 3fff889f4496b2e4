/*
 * Holds the names of Unity container sections in the application configuration, one for each base
 * setup or distribution module. UnityConfig passes these names to LoadConfiguration.
 */
namespace IXSALIA.TMWeb.TMWebUnityConfig
{
    public static class UnityConfigurationNames
    {
        /// <summary>
        /// Each value must equal the name of a container element in the configuration file. A
        /// mismatch only shows at run time, when that section is loaded.
        /// </summary>
        public static readonly string DefaultConfiguration = "DefaultConfiguration";
        public static readonly string HubConfiguration = "HubConfiguration";
        public static readonly string StaffGroupingDistributionModuleConfiguration = "StaffGroupingDistributionModuleConfiguration";
        public static readonly string BossDistributionModuleConfiguration = "BossDistributionModuleConfiguration";
        public static readonly string EvaluationDistributionModuleConfiguration = "EvaluationDistributionModuleConfiguration";
        public static readonly string StaffRoleDistributionModuleConfiguration = "StaffRoleDistributionModuleConfiguration";
        public static readonly string UserRoleDistributionModuleConfiguration = "UserRoleDistributionModuleConfiguration";
        public static readonly string PremiumDistributionModuleConfiguration = "PremiumDistributionModuleConfiguration";
        public static readonly string SoftwareUpdateDistributionModuleConfiguration = "SoftwareUpdateDistributionModuleConfiguration";
        public static readonly string StaffGroupingAndUserRoleDistributionModuleConfiguration = "StaffGroupingAndUserRoleDistributionModuleConfiguration";
        public static readonly string AppRestrictionDistributionModuleConfiguration = "AppRestrictionDistributionModuleConfiguration";
        public static readonly string PayrollSystemExportDistributionModuleConfiguration = "PayrollSystemExportDistributionModuleConfiguration";
        public static readonly string Plus7PremiumDistributionModuleConfiguration = "Plus7PremiumDistributionModuleConfiguration";
        public static readonly string WorkflowDistributionModuleConfiguration = "WorkflowDistributionModuleConfiguration";
        /// <summary>
        /// The field name lacks the word Distribution, but its value includes it, so the
        /// configuration must use the value "ShiftDistributionModuleConfiguration".
        /// </summary>
        public static readonly string ShiftModuleConfiguration = "ShiftDistributionModuleConfiguration";
    }
}
