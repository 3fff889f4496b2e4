using System;
using System.Threading;
using System.Threading.Tasks;
namespace IXSALIA.TMWeb.TMWebUtils.Restriction {
	/// <summary>
	/// A limit that stays at the default given by the subclass until <see cref="SetLimit"/> sets it. The
	/// limit is reached (exceeded) when the value in use is greater than the limit, so using exactly the
	/// licensed quantity is allowed.
	/// </summary>
	public abstract class BaseRestrictionHolder<T> : IRestrictionHolder<T> where T : IComparable<T> {
		private readonly object locker = new object();
		private T limit;

		protected BaseRestrictionHolder(T defaultLimit) {
			limit = defaultLimit;
		}

		public virtual Task<T> GetLimitAsync(CancellationToken cancellationToken = default) {
			lock (locker) {
				return Task.FromResult(limit);
			}
		}

		public virtual void SetLimit(T quantity) {
			lock (locker) {
				limit = quantity;
			}
		}

		/// <summary>
		/// The value currently in use, e.g. the number of staff.
		/// </summary>
		public abstract Task<T> GetCurrentlyLoadedValueAsync(CancellationToken cancellationToken = default);

		public async Task<bool> IsLimitReachedAsync(CancellationToken cancellationToken = default) {
			T currentlyLoadedValue = await GetCurrentlyLoadedValueAsync(cancellationToken);
			return currentlyLoadedValue.CompareTo(await GetLimitAsync(cancellationToken)) > 0;
		}

		public abstract Task<bool> IsLimitReachedWithAdditionalAsync(CancellationToken cancellationToken = default);

		public async Task CheckIsLimitReachedAsync(CancellationToken cancellationToken = default) {
			if (await IsLimitReachedAsync(cancellationToken)) {
				ThrowExceptionForExceededLimit();
			}
		}

		public async Task CheckIsLimitReachedWithAdditionalAsync(CancellationToken cancellationToken = default) {
			if (await IsLimitReachedWithAdditionalAsync(cancellationToken)) {
				ThrowExceptionForExceededLimit();
			}
		}

		protected abstract void ThrowExceptionForExceededLimit();
	}
}
