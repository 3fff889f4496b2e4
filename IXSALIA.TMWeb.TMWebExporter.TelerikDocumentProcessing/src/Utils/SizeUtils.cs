using Telerik.Documents.Primitives;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Utils
{
    /// <summary>
    /// Helpers for page and content sizes.
    /// </summary>
    public static class SizeUtils
    {
        /// <summary>
        /// Swaps width and height, e.g. a portrait page size becomes the landscape one.
        /// </summary>
        public static Size Invert(Size size)
        {
            return new Size(size.Height, size.Width);
        }

        /// <summary>
        /// True when the needed size fits into the available size in both width and height.
        /// </summary>
        public static bool IsFitting(Size availableSize, Size neededSize)
        {
            return neededSize.Width <= availableSize.Width && neededSize.Height <= availableSize.Height;
        }
    }
}
