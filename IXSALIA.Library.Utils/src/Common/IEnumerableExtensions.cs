using System;
using System.Collections.Generic;
using System.Linq;
namespace IXSALIA.Library.Utils.Common {
	public static class IEnumerableExtensions {
		/// <summary>
		/// A sequence holding only the given item.
		/// </summary>
		public static IEnumerable<T> ToEnumerable<T>(this T item) {
			return new[] { item };
		}
		public static bool Empty<T>(this IEnumerable<T> source) {
			CheckUtils.EnsureNotNull(source);
			return !source.Any();
		}
		public static bool AnyDuplicate<T>(this IEnumerable<T> source) {
			return source.AnyDuplicate(item => item);
		}
		/// <summary>
		/// True if two items have the same key.
		/// </summary>
		public static bool AnyDuplicate<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) {
			CheckUtils.EnsureNotNull(source, keySelector);
			var keys = new HashSet<TKey>();
			return source.Any(item => !keys.Add(keySelector(item)));
		}
		/// <summary>
		/// The items in order, keeping only the first item of each key.
		/// </summary>
		public static IEnumerable<T> Distinct<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) {
			CheckUtils.EnsureNotNull(source, keySelector);
			return source.GroupBy(keySelector).Select(group => group.First());
		}
		/// <summary>
		/// True if all items have the same key; an empty sequence counts as equal.
		/// </summary>
		public static bool AllEqual<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) {
			CheckUtils.EnsureNotNull(source, keySelector);
			return source.Select(keySelector).Distinct().Count() <= 1;
		}
		/// <summary>
		/// The elements of all groups that match the predicate.
		/// </summary>
		public static IEnumerable<TElement> SelectManyWhere<TKey, TElement>(this IEnumerable<IGrouping<TKey, TElement>> groups, Func<IGrouping<TKey, TElement>, bool> predicate) {
			CheckUtils.EnsureNotNull(groups, predicate);
			return groups.Where(predicate).SelectMany(group => group);
		}
	}
}
