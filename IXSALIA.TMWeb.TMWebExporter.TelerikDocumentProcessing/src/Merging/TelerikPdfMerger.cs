/*
 * Combines several PDF streams into one. Each input is imported with one shared PdfFormatProvider
 * and its pages are merged into a single accumulating RadFixedDocument, in argument order. The
 * result is exported into a new MemoryStream.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebExporter.Interfaces;
using System.IO;
using Telerik.Windows.Documents.Common.FormatProviders;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model;


namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Merging
{
    public class TelerikPdfMerger : IPdfMerger
    {
        public Stream Merge(params Stream[] pdfFilesAsStreams)
        {
            // The input streams are only read here and are never closed, so the caller keeps
            // ownership of them. An empty argument list exports a document with no pages.
            CheckUtils.EnsureNotNull((object[])pdfFilesAsStreams);

            PdfFormatProvider pdfFormatProvider = new PdfFormatProvider();
            RadFixedDocument mergedRadFixedDocument = new RadFixedDocument();

            foreach (Stream pdfFileAsStream in pdfFilesAsStreams)
            {
                RadFixedDocument radFixedDocument = pdfFormatProvider.Import(pdfFileAsStream);

                mergedRadFixedDocument.Merge(radFixedDocument);
            }

            // The stream is not rewound after Export, so its position is wherever the export left
            // it.
            MemoryStream mergedPdfFileAsMemoryStream = new MemoryStream();
            pdfFormatProvider.Export(mergedRadFixedDocument, mergedPdfFileAsMemoryStream);

            return mergedPdfFileAsMemoryStream;
        }
    }
}
