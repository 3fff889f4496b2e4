/*
 * Checks through a resolver that is created for this call and disposed after it whether the loaded
 * licence cache reports the TMWebBoss distribution module as activated. On success it adds the
 * module to Activation and loads the module's Unity configuration. The only state is the static
 * licence type and logger. The resolver and the licence cache must be resolvable before
 * ConfigureAsync runs.
 */
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;

using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebBoss.Extension
{
    public static class StartupExtension
    {
        /// <summary>
        /// The same licence type is used for the licence check, the activation entry, the container
        /// loading and both log lines, so all of them refer to one module.
        /// </summary>
        public static readonly DistributionModuleLicenseType DistributionModuleLicenseType = DistributionModuleLicenseType.TMWebBoss;

        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(StartupExtension));

        /// <summary>
        /// Registers the module (its container BossDistributionModuleConfiguration) only when its licence is activated;
        /// otherwise only a log line is written.
        /// </summary>
        public static async Task ConfigureAsync(CancellationToken cancellationToken = default)
        {
            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                if (await resolver.Resolve<ILoadedDistributionModuleLicenseCache>().IsActivatedAsync(DistributionModuleLicenseType, cancellationToken))
                {
                    // Activation and container loading happen only in this branch. When the
                    // licence check fails, the module leaves nothing behind but the log line.
                    Activation.AddActivatedDistributionModule(DistributionModuleLicenseType);
                    UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType);

                    logger.Info($"license for {DistributionModuleLicenseType} distribution module is valid and loaded");
                }
                else
                {
                    logger.Info($"license for {DistributionModuleLicenseType} is missing or invalid");
                }
            }
        }
    }
}
