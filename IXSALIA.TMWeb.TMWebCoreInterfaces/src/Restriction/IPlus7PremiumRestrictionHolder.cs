/*
 * Extends an int-valued restriction holder with setting and resetting a premium terminal amount
 * and a read-only flag reporting how that amount was set.
 */
using IXSALIA.TMWeb.TMWebUtils.Restriction;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction
{
	public interface IPlus7PremiumRestrictionHolder : IRestrictionHolder<int>
	{
		bool IsPremiumTerminalAmountSetByPlus7Sync
		{
			get;
		}

		void SetPremiumTerminalAmount(int premiumTerminalAmount);

		void ResetPremiumTerminalAmount();
	}
}
