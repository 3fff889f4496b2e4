/*
 * Activates the app-restriction distribution module at startup, but only when its license is
 * active. It resolves the license cache from the default Unity container and checks activation. It
 * then records the module as activated, loads the module's Unity configuration and reads the valid
 * license. The integer in its Feature1 becomes the limit on the app-restriction holder.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;
using Unity;

namespace IXSALIA.TMWeb.TMWebAppRestriction.Extension
{
    public static class StartupExtension
    {
        /// <summary>
        /// One license type key serves the activation check, the Unity configuration load and the
        /// license lookup.
        /// </summary>
        public static readonly DistributionModuleLicenseType DistributionModuleLicenseType =
            DistributionModuleLicenseType.TMWebAppRestriction;

        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(StartupExtension));

        public static async Task ConfigureAsync(CancellationToken cancellationToken = default)
        {
            var unityContainer = UnityConfig.DefaultContainer;
            var loadedDistributionModuleLicenseCache = unityContainer.Resolve<ILoadedDistributionModuleLicenseCache>();

            // When the module is not activated, the method logs and returns early, so it records
            // no activation, loads no registrations and sets no limit.
            if (!await loadedDistributionModuleLicenseCache.IsActivatedAsync(DistributionModuleLicenseType, cancellationToken))
            {
                logger.Info($"license for {DistributionModuleLicenseType} is invalid");
                return;
            }

            // Activation is recorded before registrations load, so a later failure leaves the
            // module marked as activated.
            Activation.AddActivatedDistributionModule(DistributionModuleLicenseType);

            UpdateUsableEntities();
            await AddUnityRegistrationsAsync(unityContainer, cancellationToken);
            AddDatabaseConfiguration();

            logger.Info($"license for {DistributionModuleLicenseType} distribution module is valid and loaded");
        }

        private static void UpdateUsableEntities()
        {
        }

        private static async Task AddUnityRegistrationsAsync(
            IUnityContainer unityContainer,
            CancellationToken cancellationToken = default)
        {
            // The module's Unity configuration is loaded before the two cores are resolved from
            // the container.
            UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType);

            var licenseCache = unityContainer.Resolve<ILicenseCore>();
            var restrictionCache = unityContainer.Resolve<IRestrictionCore>();
            var license = await licenseCache.GetValidLicenseAsync(DistributionModuleLicenseType, cancellationToken);

            // If Feature1 is "25", the limit is 25. Text that is not an integer throws
            // FormatException, which propagates out of ConfigureAsync.
            var limit = int.Parse(license.Feature1);

            restrictionCache.AppRestrictionHolder.SetLimit(limit);
        }

        private static void AddDatabaseConfiguration()
        {
        }
    }
}
