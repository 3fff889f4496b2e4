using System;
using System.Collections.Generic;
using System.Text;
namespace IXSALIA.Library.Utils.Common {
	public static class ByteUtils {
		/// <summary>
		/// The bytes as upper case hex digits without separators, e.g. { 0x0A, 0xFF } gives "0AFF".
		/// </summary>
		public static string ToHexString(this IEnumerable<byte> bytes) {
			CheckUtils.EnsureNotNull(bytes);
			var builder = new StringBuilder();
			foreach (byte singleByte in bytes) {
				builder.Append(singleByte.ToString("X2"));
			}
			return builder.ToString();
		}
		/// <summary>
		/// Parses a hex string (two digits per byte, either case) into its bytes.
		/// </summary>
		/// <exception cref="FormatException">if the text is no valid hex string</exception>
		public static byte[] ToByteArray(string hexString) {
			CheckUtils.EnsureNotNull(hexString);
			if (hexString.Length % 2 != 0) {
				throw new FormatException("hex string \"" + hexString + "\" has an odd number of digits");
			}
			var bytes = new byte[hexString.Length / 2];
			for (int i = 0; i < bytes.Length; i++) {
				bytes[i] = byte.Parse(hexString.Substring(i * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
			}
			return bytes;
		}
	}
}
