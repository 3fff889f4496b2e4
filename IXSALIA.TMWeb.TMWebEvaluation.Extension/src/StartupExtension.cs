using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension
{
    /// <summary>
    /// configuration and initialization tasks that need to be run during the TMWeb startup 
    /// </summary>
    public static partial class StartupExtension
    {
        /// <summary>
        /// distribution module license type assigned to the distribution modules the configuration is about
        /// </summary>
        public static readonly DistributionModuleLicenseType DistributionModuleLicenseType = DistributionModuleLicenseType.TMWebEvaluation;
        
        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(StartupExtension));

        /// <summary>
        /// runs the configuration and initialization tasks that are relevant for configuration of TMWeb
        /// </summary>
        /// <param name="cancellationToken">cancellation token</param>
        /// <returns>task representing the action</returns>
        public static async Task ConfigureAsync(CancellationToken cancellationToken = default)
        {
            using (var resolver = DependencyResolving.GetResolver())
            {
                var loadedDistributionModuleLicenseCache =
                    resolver.Resolve<ILoadedDistributionModuleLicenseCache>();

                var hasValidLicense =
                    await loadedDistributionModuleLicenseCache.IsActivatedAsync(DistributionModuleLicenseType, cancellationToken);

                if (!hasValidLicense)
                {
                    logger.Info(string.Format("license for {0} distribution module is missing or invalid", DistributionModuleLicenseType));
                    return;
                }

                Activation.AddActivatedDistributionModule(DistributionModuleLicenseType);

                UpdateUsableEntities();
                UpdateUnityConfiguration();
                SubscribeObservers(resolver);

                logger.Info(string.Format("license for {0} distribution module is valid and loaded", DistributionModuleLicenseType));
            }
        }


        private static void UpdateUnityConfiguration()
        {
            UnityConfig.LoadDistributionModuleUnityConfig(StartupExtension.DistributionModuleLicenseType);
        }
    }
}
