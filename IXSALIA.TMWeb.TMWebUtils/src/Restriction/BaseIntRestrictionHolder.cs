using System.Threading;
using System.Threading.Tasks;
namespace IXSALIA.TMWeb.TMWebUtils.Restriction {
	/// <summary>
	/// A limit on a count, e.g. a limit of 3 allows 3 staff and refuses a fourth.
	/// </summary>
	public abstract class BaseIntRestrictionHolder : BaseRestrictionHolder<int> {
		protected BaseIntRestrictionHolder(int defaultLimit) : base(defaultLimit) {
		}

		public override async Task<bool> IsLimitReachedWithAdditionalAsync(CancellationToken cancellationToken = default) {
			int currentlyLoadedValue = await GetCurrentlyLoadedValueAsync(cancellationToken);
			return currentlyLoadedValue + 1 > await GetLimitAsync(cancellationToken);
		}
	}
}
