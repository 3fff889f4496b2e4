/*
 * Turns on the software update distribution module at startup, but only when the loaded license
 * cache reports its license as activated. When activated, the module is recorded in Activation,
 * its module-specific Unity configuration is loaded, and the license's Feature1 text is read as an
 * expiration date. A readable date becomes the limit on the restriction core's expiration date
 * holder. A missing or invalid license only logs and returns.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Restriction;
using System;
using System.Threading.Tasks;
using System.Threading;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using System.Globalization;

namespace IXSALIA.TMWeb.TMWebSoftwareUpdate.Extension
{
    public static class StartupExtension
    {
        public static readonly DistributionModuleLicenseType DistributionModuleLicenseType =
            DistributionModuleLicenseType.TMWebSoftwareUpdate;

        public static async Task ConfigureAsync(
            CancellationToken cancellationToken = default)
        {
            // The resolver is disposed only after both awaited calls inside the block finish.
            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                // On a false result nothing is registered or configured, so the module stays
                // inactive.
                if (!await resolver.Resolve<ILoadedDistributionModuleLicenseCache>()
                    .IsActivatedAsync(DistributionModuleLicenseType, cancellationToken))
                {
                    logger.Info($"license for {DistributionModuleLicenseType} distribution module is missing or invalid");

                    return;
                }

                Activation.AddActivatedDistributionModule(DistributionModuleLicenseType);

                await UpdateUnityConfigurationAsync(resolver, cancellationToken);

                logger.Info($"license for {DistributionModuleLicenseType} distribution module is valid and loaded");
            }
        }

        private static async Task UpdateUnityConfigurationAsync(IDependencyResolver resolver,
            CancellationToken cancellationToken = default)
        {
            // This runs before the two cores are resolved from the same resolver.
            UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType);

            ILicenseCore licenseCore = resolver.Resolve<ILicenseCore>();

            IRestrictionCore restrictionCore = resolver.Resolve<IRestrictionCore>();

            var expirationDate = GetExpirationDateFromLicense(await licenseCore
                .GetValidLicenseAsync(DistributionModuleLicenseType, cancellationToken));

            // A null date, from an unreadable Feature1, leaves the expiration limit unchanged.
            if (expirationDate.HasValue)
            {
                restrictionCore.ExpirationDateRestrictionHolder.SetLimit(expirationDate.Value);
            }
        }

        private static Itenso.TimePeriod.Date? GetExpirationDateFromLicense(
            DistributionModuleLicenseDto licenseForStaffRestriction)
        {
            CheckUtils.EnsureNotNull(licenseForStaffRestriction);

            try
            {
                // The format must match exactly, so "31.12.2030" gives 31 December 2030, while
                // "2030-12-31" or "1.1.2030" throws and falls through to the catch.
                return DateTimeOffset.ParseExact(
                        licenseForStaffRestriction.Feature1,
                        "dd.MM.yyyy",
                        CultureInfo.InvariantCulture)
                    .ToItensoDate();
            }
            catch
            {
                // Every exception is caught here, including a null Feature1, so a bad license
                // field only logs and yields null.
                logger.Error($"cannot get expiration date from license (feature 1: {licenseForStaffRestriction.Feature1})");
            }

            return null;
        }

        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(StartupExtension));
    }
}
