namespace IXSALIA.Library.Utils.Common {
	public static class StringUtils {
		/// <summary>
		/// The text cut to at most the given length; shorter text is returned unchanged.
		/// </summary>
		public static string Truncate(string text, int maxLength) {
			CheckUtils.EnsureNotNull(text);
			return text.Length <= maxLength ? text : text.Substring(0, maxLength);
		}
	}
}
