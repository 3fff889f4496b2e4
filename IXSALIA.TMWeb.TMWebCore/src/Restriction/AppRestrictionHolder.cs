/*
 * Caps how many app users may be activated. The limit drops to 0 while the software-usage
 * expiration restriction is reached; otherwise it is the base holder's stored value, which starts
 * at 0. The current count comes from the app management core, which is resolved afresh on every
 * call.
 */
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebUtils.Restriction;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.Restriction
{
    public class AppRestrictionHolder : BaseIntRestrictionHolder
    {
        private const int defaultLimit = 0;
        private static readonly ILogger logger = LoggingFactory.CreateLogger<AppRestrictionHolder>();
        private readonly ExpirationDateRestrictionHolder softwareUsageRestrictionHolder;

        public AppRestrictionHolder(ExpirationDateRestrictionHolder softwareUsageRestrictionHolder) : base(
            defaultLimit)
        {
            this.softwareUsageRestrictionHolder = softwareUsageRestrictionHolder;
        }

        public override async Task<int> GetLimitAsync(CancellationToken cancellationToken = default)
        {
            // The expiration check runs first on every call, so an expired licence overrides any
            // value set through SetLimit.
            var isSoftwareUsageRestrictionExceeded =
                await softwareUsageRestrictionHolder.IsLimitReachedAsync(cancellationToken);

            return isSoftwareUsageRestrictionExceeded
                ? 0
                : await base.GetLimitAsync(cancellationToken);
        }

        public override void SetLimit(int quantity)
        {
            base.SetLimit(quantity);
            logger.Info($"set maximal app user amount: {quantity}");
        }

        public override Task<int> GetCurrentlyLoadedValueAsync(CancellationToken cancellationToken = default)
        {
            // Task.FromResult receives an already computed count, so the resolver is disposed only
            // after GetActivatedAppUsers has returned.
            using var dependencyResolver = DependencyResolving.GetResolver();
            return Task.FromResult(
                dependencyResolver.Resolve<IAppManagementCoreBase>().GetActivatedAppUsers());
        }


        protected override void ThrowExceptionForExceededLimit()
        {
            // The exceeded-limit error this holder raises is specific to app users.
            throw new AppUserLimitExceededException();
        }
    }
}
