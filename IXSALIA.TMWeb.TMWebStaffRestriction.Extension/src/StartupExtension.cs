/*
 * Turns on the staff-restriction distribution module only when its license is active, and then
 * applies the staff limit stored in that license. ConfigureAsync resolves a license cache and
 * checks activation. If the license is inactive, it logs this and stops. Otherwise it records the
 * module as activated and hands the same resolver to UpdateUnityConfigurationAsync, which fetches
 * the valid license and passes its Feature1 value as an integer limit to the restriction core.
 */
namespace IXSALIA.TMWeb.TMWebStaffRestriction.Extension
{
    using System.Threading;
    using System.Threading.Tasks;
    using IXSALIA.Library.Utils.Logging;
    using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
    using IXSALIA.TMWeb.TMWebDependencyResolving;
    using IXSALIA.TMWeb.TMWebModel.License;
    using IXSALIA.TMWeb.TMWebUtils;

    /// <summary>
    /// Startup for TM Web Staff Restriction extension
    /// </summary>
    public static class StartupExtension
    {
        /// <summary>
        /// Distribution module for this extension.
        /// </summary>
        public static readonly DistributionModuleLicenseType DistributionModuleLicenseType = DistributionModuleLicenseType.TMWebStaffRestriction;

        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(StartupExtension));

        /// <summary>
        /// Configures the TM Web Staff Restriction extension.
        /// </summary>
        /// <param name="cancellationToken">Used to signal cancellation.</param>
        public static async Task ConfigureAsync(CancellationToken cancellationToken = default)
        {
            // The resolver is disposed only after both the activation check and the limit update
            // have finished, so every resolved service comes from this one scope.
            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                TMWebCoreInterfaces.License.ILoadedDistributionModuleLicenseCache loadedLicenseCache =
                    resolver.Resolve<TMWebCoreInterfaces.License.ILoadedDistributionModuleLicenseCache>();

                bool isLicensed = await loadedLicenseCache.IsActivatedAsync(
                    DistributionModuleLicenseType,
                    cancellationToken);

                // An inactive license returns early, so no activation is recorded and SetLimit is
                // never called.
                if (!isLicensed)
                {
                    logger.Info($"license for {DistributionModuleLicenseType} distribution module is missing or invalid");
                    return;
                }

                // Activation is recorded before the license is read, so it stays in place even if
                // setting the limit later throws.
                Activation.AddActivatedDistributionModule(DistributionModuleLicenseType);

                await UpdateUnityConfigurationAsync(
                    resolver,
                    cancellationToken);

                logger.Info($"license for {DistributionModuleLicenseType} distribution module is valid and loaded");
            }
        }

        private static async Task UpdateUnityConfigurationAsync(
            IDependencyResolver resolver,
            CancellationToken cancellationToken = default)
        {
            TMWebCoreInterfaces.License.ILicenseCore licenseCore = resolver.Resolve<TMWebCoreInterfaces.License.ILicenseCore>();
            IRestrictionCore restrictionCore = resolver.Resolve<IRestrictionCore>();

            var license = await licenseCore.GetValidLicenseAsync(
                DistributionModuleLicenseType,
                cancellationToken);

            // Feature1 must be decimal integer text, so "25" gives a limit of 25. Non-numeric or
            // out-of-range text makes int.Parse throw, and the exception leaves ConfigureAsync.
            int limit = int.Parse(license.Feature1);
            restrictionCore.StaffAmountRestrictionHolder.SetLimit(limit);
        }
    }
}
