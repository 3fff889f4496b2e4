using System.Text;
namespace IXSALIA.Library.Utils.Common {
	public static class Converter {
		/// <summary>
		/// Decodes UTF-8 bytes into text.
		/// </summary>
		public static string GetStringFromByteArray(byte[] bytes) {
			CheckUtils.EnsureNotNull(bytes);
			return Encoding.UTF8.GetString(bytes);
		}
	}
}
