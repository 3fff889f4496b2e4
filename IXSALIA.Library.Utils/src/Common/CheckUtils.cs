using System;
namespace IXSALIA.Library.Utils.Common {
	public static class CheckUtils {
		/// <summary>
		/// Throws an <see cref="ArgumentNullException"/> if one of the given objects (or the array itself) is null.
		/// </summary>
		public static void EnsureNotNull(params object[] objects) {
			if (objects == null) {
				throw new ArgumentNullException(nameof(objects));
			}
			for (int i = 0; i < objects.Length; i++) {
				if (objects[i] == null) {
					throw new ArgumentNullException(nameof(objects), "argument " + (i + 1) + " of " + objects.Length + " is null");
				}
			}
		}
	}
}
