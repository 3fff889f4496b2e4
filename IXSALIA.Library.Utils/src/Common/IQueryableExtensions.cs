using System;
using System.Linq;
using System.Linq.Expressions;
namespace IXSALIA.Library.Utils.Common {
	public static class IQueryableExtensions {
		/// <summary>
		/// Filters by the predicate only if the condition holds; otherwise the query is returned unchanged.
		/// </summary>
		public static IQueryable<T> ApplyWhere<T>(this IQueryable<T> query, bool condition, Expression<Func<T, bool>> predicate) {
			CheckUtils.EnsureNotNull(query, predicate);
			return condition ? query.Where(predicate) : query;
		}
	}
}
