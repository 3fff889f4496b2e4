/*
 * Builds two separate Unity dependency-injection containers once, when the class is first used: a
 * default container filled from the DefaultConfiguration section and a hub container filled from
 * HubConfiguration. Callers can later add more registrations to the default container. They either
 * name a configuration section directly or pass a distribution module license type, which a switch
 * maps to a section name.
 */
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebModel.License;
using Microsoft.Practices.Unity.Configuration;
using System;
using Unity;

namespace IXSALIA.TMWeb.TMWebUnityConfig
{
    public static class UnityConfig
    {
        /// <summary>
        /// This must stay above the container properties. Static initializers run in textual order,
        /// and GenerateNewDefaultContainer logs through this field, so moving it below would leave
        /// the logger null at that point.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(UnityConfig));

        /// <summary>
        /// This is created by the static initializer on first access to the class. A failure to
        /// load DefaultConfiguration surfaces as a TypeInitializationException, and later accesses
        /// to the class keep failing.
        /// </summary>
        public static IUnityContainer DefaultContainer { get; private set; } = GenerateNewDefaultContainer();

        public static IUnityContainer HubContainer { get; private set; } = GenerateNewHubContainer();

        /// <summary>
        /// Adds one licensed module's registrations to the shared DefaultContainer, so every later
        /// resolve from it sees them. For example, TMWebShift loads the section named by
        /// ShiftModuleConfiguration, whose value is "ShiftDistributionModuleConfiguration". A
        /// license type without a case, including a value outside the enum's named members, throws
        /// NotSupportedException naming that value.
        /// </summary>
        public static void LoadDistributionModuleUnityConfig(DistributionModuleLicenseType distributionModuleLicenseType)
        {
            var container = DefaultContainer;

            switch (distributionModuleLicenseType)
            {
                case DistributionModuleLicenseType.TMWebStaffGrouping:
                    container.LoadConfiguration(UnityConfigurationNames.StaffGroupingDistributionModuleConfiguration);
                    break;

                case DistributionModuleLicenseType.TMWebEvaluation:
                    container.LoadConfiguration(UnityConfigurationNames.EvaluationDistributionModuleConfiguration);
                    break;

                case DistributionModuleLicenseType.TMWebBoss:
                    container.LoadConfiguration(UnityConfigurationNames.BossDistributionModuleConfiguration);
                    break;

                case DistributionModuleLicenseType.TMWebUserRole:
                    container.LoadConfiguration(UnityConfigurationNames.UserRoleDistributionModuleConfiguration);
                    break;

                case DistributionModuleLicenseType.TMWebStaffRole:
                    container.LoadConfiguration(UnityConfigurationNames.StaffRoleDistributionModuleConfiguration);
                    break;
                case DistributionModuleLicenseType.TMWebPremium:
                    container.LoadConfiguration(UnityConfigurationNames.PremiumDistributionModuleConfiguration);
                    break;
                case DistributionModuleLicenseType.TMWebAppRestriction:
                    container.LoadConfiguration(UnityConfigurationNames.AppRestrictionDistributionModuleConfiguration);
                    break;
                case DistributionModuleLicenseType.TMWebPayrollSystemExport:
                    container.LoadConfiguration(UnityConfigurationNames.PayrollSystemExportDistributionModuleConfiguration);
                    break;
                case DistributionModuleLicenseType.TMWebSoftwareUpdate:
                    container.LoadConfiguration(UnityConfigurationNames.SoftwareUpdateDistributionModuleConfiguration);
                    break;
                case DistributionModuleLicenseType.TMWebPlus7Premium:
                    container.LoadConfiguration(UnityConfigurationNames.Plus7PremiumDistributionModuleConfiguration);
                    break;
                case DistributionModuleLicenseType.TMWebWorkflow:
                    container.LoadConfiguration(UnityConfigurationNames.WorkflowDistributionModuleConfiguration);
                    break;
                case DistributionModuleLicenseType.TMWebShift:
                    container.LoadConfiguration(UnityConfigurationNames.ShiftModuleConfiguration);
                    break;
                default:
                    throw new NotSupportedException(String.Format("not implemented for {0}", distributionModuleLicenseType));
            }
        }

        /// <summary>
        /// The name is passed to Unity unchecked, unlike LoadDistributionModuleUnityConfig, which
        /// only accepts names reached through its switch.
        /// </summary>
        public static void LoadUnityConfig(string unityConfigName)
        {
            DefaultContainer.LoadConfiguration(unityConfigName);
        }

        private static IUnityContainer GenerateNewDefaultContainer()
        {
            logger.Info("generate new default Unity container");
            // LoadConfiguration returns the container it was called on, so the configured instance
            // is what gets stored in DefaultContainer.
            return new UnityContainer().LoadConfiguration(UnityConfigurationNames.DefaultConfiguration);
        }

        private static IUnityContainer GenerateNewHubContainer()
        {
            // This is a new, independent container rather than a child of DefaultContainer, so it
            // shares no registrations with it.
            return new UnityContainer().LoadConfiguration(UnityConfigurationNames.HubConfiguration);
        }
    }
}
