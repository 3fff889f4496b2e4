/*
 * Restriction holder for the Plus7 premium amount. Its limit drops to 0 while the expiration-date
 * holder reports its limit as reached. The loaded value is not queried; it is the amount last
 * pushed through SetPremiumTerminalAmount, with a flag that records whether such a push has
 * happened.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebException.Plus7Premium;
using IXSALIA.TMWeb.TMWebUtils.Restriction;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace IXSALIA.TMWeb.TMWebCore.Restriction
{
    public class Plus7PremiumRestrictionHolder : BaseIntRestrictionHolder, IPlus7PremiumRestrictionHolder
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<Plus7PremiumRestrictionHolder>();

        private const int defaultLimit = 0;

        private readonly ExpirationDateRestrictionHolder softwareUsageRestrictionHolder;

        public Plus7PremiumRestrictionHolder(ExpirationDateRestrictionHolder softwareUsageRestrictionHolder)
            : base(defaultLimit)
        {
            this.softwareUsageRestrictionHolder = softwareUsageRestrictionHolder;
        }

        /// <summary>
        /// Example: with a limit set to 5, this returns 0 while the expiration check is reached and
        /// 5 otherwise.
        /// </summary>
        public override async Task<int> GetLimitAsync(CancellationToken cancellationToken = default)
        {
            return await softwareUsageRestrictionHolder.IsLimitReachedAsync(cancellationToken)
                ? 0
                : await base.GetLimitAsync(cancellationToken);
        }

        public override void SetLimit(int quantity)
        {
            base.SetLimit(quantity);
            logger.Info($"set maximal plus7 premium amount: {quantity}");
        }

        /// <summary>
        /// False until SetPremiumTerminalAmount runs and false again after
        /// ResetPremiumTerminalAmount.
        /// </summary>
        public bool IsPremiumTerminalAmountSetByPlus7Sync { get; private set; }

        private int premiumTerminalAmount;

        /// <summary>
        /// Returns the stored amount, which is 0 before any set or after a reset.
        /// </summary>
        public override Task<int> GetCurrentlyLoadedValueAsync(CancellationToken cancellationToken = default)
        {
            return Task.FromResult(premiumTerminalAmount);
        }

        public void SetPremiumTerminalAmount(int premiumTerminalAmount)
        {
            this.premiumTerminalAmount = premiumTerminalAmount;

            IsPremiumTerminalAmountSetByPlus7Sync = true;
        }

        /// <summary>
        /// Puts the amount and the flag back to their starting values.
        /// </summary>
        public void ResetPremiumTerminalAmount()
        {
            premiumTerminalAmount = 0;

            IsPremiumTerminalAmountSetByPlus7Sync = false;
        }

        protected override void ThrowExceptionForExceededLimit()
        {
            throw new Plus7PremiumLimitExceededException();
        }
    }
}
