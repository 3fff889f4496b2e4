using System.Threading;
using System.Threading.Tasks;
namespace IXSALIA.TMWeb.TMWebUtils.Restriction {
	/// <summary>
	/// Holds the licensed limit of a resource and compares it with the value currently in use.
	/// </summary>
	public interface IRestrictionHolder<T> {
		Task<T> GetLimitAsync(CancellationToken cancellationToken = default);

		void SetLimit(T quantity);

		/// <summary>
		/// True if the value in use exceeds the limit.
		/// </summary>
		Task<bool> IsLimitReachedAsync(CancellationToken cancellationToken = default);

		/// <summary>
		/// True if one more would exceed the limit.
		/// </summary>
		Task<bool> IsLimitReachedWithAdditionalAsync(CancellationToken cancellationToken = default);

		Task CheckIsLimitReachedWithAdditionalAsync(CancellationToken cancellationToken = default);
	}
}
