using System.IO;
namespace IXSALIA.Library.Utils.Common {
	public static class StreamUtils {
		/// <summary>
		/// Writes the stream from its current position into the file; an existing file is overwritten.
		/// </summary>
		public static void WriteStreamToFile(FileInfo fileInfo, Stream stream) {
			CheckUtils.EnsureNotNull(fileInfo, stream);
			using (FileStream fileStream = fileInfo.Create()) {
				stream.CopyTo(fileStream);
			}
			fileInfo.Refresh();
		}
	}
}
