/*
 * Restriction holder for the total staff count. It allows three staff by default. While the
 * expiration-date holder reports its limit as reached, the configured limit is replaced by that
 * default. The currently loaded value is the staff count from IStaffCore, resolved freshly on each
 * call.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebUtils.Restriction;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace IXSALIA.TMWeb.TMWebCore.Restriction
{
    public class StaffAmountRestrictionHolder : BaseIntRestrictionHolder
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<StaffAmountRestrictionHolder>();

        /// <summary>
        /// Also used as the fallback limit once the expiration date has been reached.
        /// </summary>
        private const int defaultStaffLimit = 3;

        private readonly ExpirationDateRestrictionHolder softwareUsageRestrictionHolder;

        public StaffAmountRestrictionHolder(ExpirationDateRestrictionHolder softwareUsageRestrictionHolder)
            : base(defaultStaffLimit)
        {
            this.softwareUsageRestrictionHolder = softwareUsageRestrictionHolder;
        }

        /// <summary>
        /// Example: with the limit set to 50, this returns 3 while the expiration check is reached
        /// and 50 otherwise.
        /// </summary>
        public override async Task<int> GetLimitAsync(CancellationToken cancellationToken = default)
        {
            return await softwareUsageRestrictionHolder.IsLimitReachedAsync(cancellationToken)
                ? defaultStaffLimit
                : await base.GetLimitAsync(cancellationToken);
        }

        public override void SetLimit(int quantity)
        {
            base.SetLimit(quantity);
            logger.Info($"set maximal staff amount: {quantity}");
        }

        public override async Task<int> GetCurrentlyLoadedValueAsync(CancellationToken cancellationToken = default)
        {
            // The resolver is disposed when the method ends, after the awaited staff count has
            // been read.
            using var resolver = DependencyResolving.GetResolver();

            return await resolver.Resolve<IStaffCore>()
                .GetStaffCountAsync(cancellationToken);
        }

        protected override void ThrowExceptionForExceededLimit()
        {
            throw new StaffLimitReachedException();
        }
    }
}
