/*
 * Brings up the shift distribution module at startup, but only when its license is activated: it
 * records the module as activated, refreshes usable entities, loads the module's Unity
 * registrations and observers, and sets the shift user limit from the license. ConfigureAsync runs
 * these steps in a fixed order and they share one resolver. The awaits sit inside the using block,
 * so the resolver is disposed only after the last awaited step completes. Without an activated
 * license nothing is registered, and the method returns after logging.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebShift.Extension
{
    public static partial class StartupExtension
    {
        /// <summary>
        /// Identifies this module in every license lookup, activation record, Unity config load and
        /// log line below.
        /// </summary>
        public static readonly DistributionModuleLicenseType DistributionModuleLicenseType =
            DistributionModuleLicenseType.TMWebShift;

        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(StartupExtension));

        public static async Task ConfigureAsync(CancellationToken cancellationToken = default)
        {
            using (var resolver = DependencyResolving.GetResolver())
            {
                if (!await resolver.Resolve<ILoadedDistributionModuleLicenseCache>().IsActivatedAsync(DistributionModuleLicenseType, cancellationToken))
                {
                    logger.Info(string.Format("license for {0} is missing or invalid", DistributionModuleLicenseType));
                    return;
                }

                Activation.AddActivatedDistributionModule(DistributionModuleLicenseType);

                UpdateUsableEntities();

                await AddUnityRegistrationsAsync(resolver, cancellationToken);

                AddDatabaseConfiguration();

                logger.Info(string.Format("license for {0} distribution module is valid and loaded", DistributionModuleLicenseType));
            }
        }

        private static Task AddUnityRegistrationsAsync(IDependencyResolver resolver, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(resolver);

            UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType);
            SubscribeObservers(UnityConfig.DefaultContainer);

            return SetShiftUserLimitAsync(resolver, cancellationToken);
        }

        private static async Task SetShiftUserLimitAsync(IDependencyResolver resolver, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(resolver);

            var licenseCore = resolver.Resolve<ILicenseCore>();
            var restrictionCore = resolver.Resolve<IRestrictionCore>();
            var validLicense = await licenseCore.GetValidLicenseAsync(DistributionModuleLicenseType, cancellationToken);
            // Feature1 of the valid license carries the limit as text; for example "25" sets a
            // limit of 25. int.Parse throws on a null or non-numeric value, so the exception
            // escapes ConfigureAsync before the success message is logged.
            var shiftUserLimit = int.Parse(validLicense.Feature1);
            restrictionCore.ShiftRestrictionHolder.SetLimit(shiftUserLimit);
        }

        private static void AddDatabaseConfiguration()
        {
        }
    }
}
