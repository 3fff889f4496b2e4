using System;
using System.Collections.Generic;
using System.Linq;
namespace IXSALIA.Library.Utils.Common {
	public static class EnumUtils {
		/// <summary>
		/// All values of the enum in the order of their underlying numbers.
		/// </summary>
		public static IEnumerable<T> GetValues<T>() where T : struct, Enum {
			return Enum.GetValues(typeof(T)).Cast<T>();
		}
		/// <summary>
		/// The values whose names start with the given prefix (ordinal comparison).
		/// </summary>
		public static IEnumerable<T> GetValuesStartingWith<T>(string prefix) where T : struct, Enum {
			CheckUtils.EnsureNotNull(prefix);
			return GetValues<T>().Where(value => value.ToString().StartsWith(prefix, StringComparison.Ordinal));
		}
		/// <summary>
		/// The name of the value; a value without a name gives its number as text.
		/// </summary>
		public static string GetNameOfValue<T>(this T value) where T : struct, Enum {
			return Enum.GetName(typeof(T), value) ?? value.ToString();
		}
		public static bool IsDefined<T>(T value) where T : struct, Enum {
			return Enum.IsDefined(typeof(T), value);
		}
	}
}
