using System.Collections.Generic;
using System.Linq;
namespace IXSALIA.Library.Utils.Common {
	public static class IListUtils {
		public static void AddRange<T>(this IList<T> list, IEnumerable<T> items) {
			CheckUtils.EnsureNotNull(list, items);
			foreach (T item in items.ToList()) {
				list.Add(item);
			}
		}
		/// <summary>
		/// Adds the item only if the list does not contain it yet.
		/// </summary>
		public static void AddDistinct<T>(this IList<T> list, T item) {
			CheckUtils.EnsureNotNull(list);
			if (!list.Contains(item)) {
				list.Add(item);
			}
		}
		public static void AddDistinctRange<T>(this IList<T> list, IEnumerable<T> items) {
			CheckUtils.EnsureNotNull(list, items);
			foreach (T item in items.ToList()) {
				list.AddDistinct(item);
			}
		}
		/// <summary>
		/// Removes the first occurrence of each given item.
		/// </summary>
		public static void RemoveRange<T>(this IList<T> list, IEnumerable<T> items) {
			CheckUtils.EnsureNotNull(list, items);
			foreach (T item in items.ToList()) {
				list.Remove(item);
			}
		}
	}
}
