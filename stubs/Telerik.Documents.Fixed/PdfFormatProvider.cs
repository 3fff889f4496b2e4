// Stand-in for Telerik Document Processing (Telerik.Windows.Documents.Fixed.FormatProviders.Pdf, Telerik.Windows.Documents.Common.FormatProviders): PDF import and export over PDFsharp 6.2.4; only the members the exporters call.
using System;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Telerik.Windows.Documents.Common.FormatProviders;
using Telerik.Windows.Documents.Fixed.Model;

namespace Telerik.Windows.Documents.Common.FormatProviders
{
	/// <summary>
	/// Reads and writes a document of type T in one file format.
	/// </summary>
	public interface IFormatProvider<T>
	{
		T Import(Stream input);

		void Export(T document, Stream output);
	}
}

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf
{
	public class PdfFormatProvider : IFormatProvider<RadFixedDocument>
	{
		/// <summary>
		/// Reads the pages of a PDF. The pages keep their content as is; they can be merged into
		/// another document and exported again.
		/// </summary>
		public RadFixedDocument Import(Stream input)
		{
			if (input == null) throw new ArgumentNullException(nameof(input));
			PdfDocument pdfDocument = PdfReader.Open(input, PdfDocumentOpenMode.Import);
			var document = new RadFixedDocument();
			foreach (PdfPage pdfPage in pdfDocument.Pages)
			{
				document.Pages.Add(new RadFixedPage(pdfPage));
			}
			return document;
		}

		/// <summary>
		/// Writes the document as PDF into the stream and leaves the stream open.
		/// </summary>
		public void Export(RadFixedDocument document, Stream output)
		{
			if (document == null) throw new ArgumentNullException(nameof(document));
			if (output == null) throw new ArgumentNullException(nameof(output));

			using (var pdfDocument = new PdfDocument())
			{
				foreach (RadFixedPage page in document.Pages)
				{
					PdfPage pdfPage;
					if (page.ImportedPage != null)
					{
						pdfPage = pdfDocument.AddPage(page.ImportedPage);
					}
					else
					{
						pdfPage = pdfDocument.AddPage();
						pdfPage.Width = XUnit.FromPoint(page.Size.Width * RadFixedPage.PointsPerDip);
						pdfPage.Height = XUnit.FromPoint(page.Size.Height * RadFixedPage.PointsPerDip);
					}

					if (page.Content.Any())
					{
						using (XGraphics graphics = XGraphics.FromPdfPage(pdfPage, XGraphicsPdfPageOptions.Append))
						{
							// Content is laid out in DIP; the page is in points.
							graphics.ScaleTransform(RadFixedPage.PointsPerDip);
							foreach (ContentElementBase element in page.Content)
							{
								element.Render(graphics);
							}
						}
					}
				}
				pdfDocument.Save(output, false);
			}
		}
	}
}
