using System.Web;
namespace IXSALIA.TMWeb.TMWebUtils {
	public static class MimeTypeUtils {
		/// <summary>
		/// The media type and subtype registered for a file extension such as ".pdf" (e.g. ("application", "pdf")).
		/// An unknown or missing extension gives ("application", "octet-stream").
		/// </summary>
		public static (string MediaType, string MediaSubType) GetMimeTypeForFileExtensionAsTuple(string fileExtension) {
			string mimeType = MimeMapping.GetMimeMapping("file" + fileExtension);
			int separatorIndex = mimeType.IndexOf('/');
			return (mimeType.Substring(0, separatorIndex), mimeType.Substring(separatorIndex + 1));
		}
	}
}
