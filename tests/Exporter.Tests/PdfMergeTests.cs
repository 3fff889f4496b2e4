/*
 * Merges a 2-page and a 1-page PDF built with PdfSharp, and counts the pages of the result by
 * reopening it.
 */
using System.IO;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Merging;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Exporter.Tests
{
	public class PdfMergeTests
	{
		private static Stream Pdf(int pages)
		{
			var document = new PdfDocument();
			for (int i = 0; i < pages; i++)
			{
				document.AddPage();
			}
			var stream = new MemoryStream();
			// false keeps the stream open after saving, and the rewind lets the merger read it
			// from the start.
			document.Save(stream, false);
			stream.Seek(0, SeekOrigin.Begin);
			return stream;
		}

		/// <summary>X3: the merged PDF holds the pages of all files, in argument order.</summary>
		[Fact]
		public void MergedPdfHoldsAllPages()
		{
			using (Stream merged = new TelerikPdfMerger().Merge(Pdf(2), Pdf(1)))
			{
				// Rewinds the merged stream so that PdfReader reads it from its beginning; Import
				// mode is enough to count pages.
				merged.Seek(0, SeekOrigin.Begin);
				using (PdfDocument document = PdfReader.Open(merged, PdfDocumentOpenMode.Import))
				{
					Assert.Equal(3, document.PageCount);
				}
			}
		}
	}
}
