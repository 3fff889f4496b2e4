using System.IO;
using System.Linq;
namespace IXSALIA.Library.Utils.Common {
	public static class FileUtils {
		/// <summary>
		/// Replaces every character that is not allowed in a file name by the given character.
		/// </summary>
		public static string ReplaceInvalidFileNameCharsOfFileName(string fileName, char replaceChar) {
			CheckUtils.EnsureNotNull(fileName);
			char[] invalidChars = Path.GetInvalidFileNameChars();
			return new string(fileName.Select(character => invalidChars.Contains(character) ? replaceChar : character).ToArray());
		}
	}
}
