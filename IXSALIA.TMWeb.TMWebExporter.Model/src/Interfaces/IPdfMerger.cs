using System.IO;

namespace IXSALIA.TMWeb.TMWebExporter.Interfaces
{
    /// <summary>
    /// Joins PDF files into one PDF, in argument order.
    /// </summary>
    public interface IPdfMerger
    {
        /// <summary>
        /// The returned stream belongs to the caller and may not be positioned at its start.
        /// </summary>
        Stream Merge(params Stream[] pdfFilesAsStreams);
    }
}
