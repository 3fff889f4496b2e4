using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;

using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebPremium.Extension
{
    public static class StartupExtension
    {
        public static readonly DistributionModuleLicenseType DistributionModuleLicenseType = DistributionModuleLicenseType.TMWebPremium;

        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(StartupExtension));

        /// <summary>
        /// Registers the module only when its licence is activated; otherwise only a log line is
        /// written and nothing else changes.
        /// </summary>
        public static async Task ConfigureAsync(CancellationToken cancellationToken = default)
        {
            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                // Resolves the entity context before the licence check, so the database context
                // exists before the licence cache is queried.
                resolver.Resolve<TMWebEntities>();

                if (await resolver.Resolve<ILoadedDistributionModuleLicenseCache>().IsActivatedAsync(DistributionModuleLicenseType, cancellationToken))
                {
                    // Marks the module active before its registrations run, so code reached from
                    // those registrations already sees it as activated.
                    Activation.AddActivatedDistributionModule(DistributionModuleLicenseType);

                    UpdateUsableEntities();
                    AddUnityRegistrations();
                    AddDatabaseConfiguration();

                    logger.Info($"license for {DistributionModuleLicenseType} distribution module is valid and loaded");
                }
                else
                {
                    logger.Info($"license for {DistributionModuleLicenseType} is missing or invalid");
                }
            }
        }

        private static void UpdateUsableEntities()
        {
        }

        private static void AddUnityRegistrations()
        {
            // Loads the Unity registrations for this module's licence type, which is how the
            // premium services become resolvable.
            UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType);
        }

        private static void AddDatabaseConfiguration()
        {
        }
    }
}
