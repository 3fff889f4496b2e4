/*
 * Restriction holder for the number of shift users. The limit comes straight from the base class
 * and starts at 0. The currently loaded value is queried on each call from
 * IStaffShiftLicenseCoreBase through a freshly created resolver.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.Shift;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebException.Shift;
using IXSALIA.TMWeb.TMWebUtils.Restriction;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace IXSALIA.TMWeb.TMWebCore.Restriction
{
    public class ShiftRestrictionHolder : BaseIntRestrictionHolder
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<ShiftRestrictionHolder>();
        
        /// <summary>
        /// With a starting limit of 0, no shift users are allowed until SetLimit raises it.
        /// </summary>
        private const int defaultLimit = 0;

        public ShiftRestrictionHolder() : base(defaultLimit)
        {
        }

        public override Task<int> GetLimitAsync(CancellationToken cancellationToken = default)
        {
            return base.GetLimitAsync(cancellationToken);
        }

        public override void SetLimit(int quantity)
        {
            base.SetLimit(quantity);
            logger.Info($"set maximal shift user amount: {quantity}");
        }

        public override async Task<int> GetCurrentlyLoadedValueAsync(CancellationToken cancellationToken = default)
        {
            // The using declaration disposes the resolver at the end of the method, after the
            // awaited count has completed, so the resolved service stays usable while it runs.
            using var resolver = DependencyResolving.GetResolver();

            return await resolver.Resolve<IStaffShiftLicenseCoreBase>()
                .GetAmountOfShiftWorkersAsync(cancellationToken);
        }

        protected override void ThrowExceptionForExceededLimit()
        {
            throw new ShiftUserLimitExceededException();
        }
    }
}
