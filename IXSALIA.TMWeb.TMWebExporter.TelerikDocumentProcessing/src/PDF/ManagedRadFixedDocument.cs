using System;
using System.IO;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;
using Telerik.Windows.Documents.Fixed.Model.Collections;
using Telerik.Windows.Documents.Model;

using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Utils;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.Utils;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration;

using IXSALIA.Library.Utils.Logging;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF
{
    internal abstract class ManagedRadFixedDocument : IDisposable
    {
        /// <summary>
        /// CmToDip converts at 96 DIP per inch: 2.5 cm is 2.5 / 2.54 * 96 ≈ 94.49 DIP, and 1.5 cm ≈
        /// 56.69 DIP.
        /// </summary>
        public static readonly double TopMargin = Telerik.Windows.Documents.Spreadsheet.Utilities.UnitHelper.CmToDip(2.5);
        public static readonly double BottomMargin = Telerik.Windows.Documents.Spreadsheet.Utilities.UnitHelper.CmToDip(1.5);
        public static readonly double LeftMargin = Telerik.Windows.Documents.Spreadsheet.Utilities.UnitHelper.CmToDip(2.0);
        public static readonly double RightMargin = Telerik.Windows.Documents.Spreadsheet.Utilities.UnitHelper.CmToDip(1.5);

        private const PaperTypes paperType = PaperTypes.A4;

        private RadFixedDocumentEditor editor;

        private bool disposedValue;

        private static readonly ILogger logger = LoggingFactory.CreateLogger<ManagedRadFixedDocument>();

        /// <summary>
        /// derived classes must implement how a header and footer are to be integrated into base document
        /// </summary>
        protected abstract void IntegrateHeaderAndFooter();

        /// <summary>
        /// base class ctor
        /// </summary>
        protected ManagedRadFixedDocument()
        {
            this.Document = new RadFixedDocument();
            // Holds the document's own page collection, so pages added later through the editor
            // appear here too.
            Pages = Document.Pages;
            editor = GetInitializedContentEditor();
        }
        /// <summary>
        /// refreshes the content editor for additional content when the reference object can be corrupt and containing outdated references
        /// </summary>
        protected void RefreshContentEditor()
        {
            // The new editor gets only the margins; a page size set earlier through
            // SetPageOrientation is not carried over and must be set again.
            editor?.Dispose();
            editor = GetInitializedContentEditor();
        }
        /// <summary>
        /// ctor of base class
        /// </summary>
        static ManagedRadFixedDocument()
        {
            // A font loading failure is logged and swallowed so the type still initializes and
            // documents can still be built.
            try
            {
                Font.FontLoading.Load();
            }
            catch (Exception ex)
            {
                logger.Error("cannot load fonts for Telerik pdf documents", ex);
            }
        }
        /// <summary>
        /// temporarily protected 
        /// </summary>
        protected RadFixedDocument Document { get; private set; }

        public PageCollection Pages { get; }

        /// <summary>
        /// standard size used in this app is DIN A 4 
        /// this function gets the appropriate size or throws, when this app is asked for other sizes
        /// </summary>
        /// <param name="orientationType"></param>
        /// <returns></returns>
        public static Size GetPageSizeForOrientationType(OrientationType orientationType)
        {
            Size sizeOnWhichProcessingWillBeBased = PaperTypeConverter.ToSize(paperType);

            switch (orientationType)
            {
                case OrientationType.Portrait:
                    return sizeOnWhichProcessingWillBeBased;

                case OrientationType.Landscape:
                    return SizeUtils.Invert(sizeOnWhichProcessingWillBeBased);

                default:
                    // Only portrait and landscape are supported; any other orientation value
                    // throws, so a new one needs its own case here.
                    throw new NotImplementedException($"not implemented for {orientationType}");
            }
        }

        /// <summary>
        /// gets the current page size of printable size of the current document
        /// </summary>
        /// <returns></returns>
        public Size? GetRemainingPrintableSpaceOnCurrentPage()
        {
            return RadFixedDocumentEditorUtils.GetRemainingSizeOfCurrentPage(editor);
        }

        /// <summary>
        /// sets the page orientation of the document for upcoming content
        /// </summary>
        /// <param name="orientationType"></param>
        protected void SetPageOrientation(OrientationType orientationType)
        {
            Size pageSize = GetPageSizeForOrientationType(orientationType);
            // This applies only to content the editor adds after the call.
            editor.SectionProperties.PageSize = pageSize;
        }

        // editor is used only for the body content, because it creates pdf objects without header and footer

        /// <summary>
        /// insert a block element in the content part of the document
        /// </summary>
        /// <param name="block"></param>
        public void InsertBlock(IBlockElement block)
        {
            CheckUtils.EnsureNotNull(block);

            editor.InsertBlock(block);
        }

        /// <summary>
        /// insert a new table in the document and checks, if it fits in the remaining page size -> otherwise
        /// it will create a new page and insert the table on the new page => avoids overflow
        /// </summary>
        /// <param name="table"></param>
        /// <param name="insertOnNewPageIfNotFitting"></param>
        public void InsertTable(Table table, bool insertOnNewPageIfNotFitting = false)
        {
            CheckUtils.EnsureNotNull(table);

            // The fit check runs only on request; by default the table goes at the current
            // position with no page break.
            if (insertOnNewPageIfNotFitting)
            {
                Size? remainingSpaceOnCurrentPage
                    = RadFixedDocumentEditorUtils.GetRemainingSizeOfCurrentPage(editor);

                // If the editor reports no remaining size, no page break is inserted and the table
                // goes on the current page.
                if (remainingSpaceOnCurrentPage != null)
                {
                    Size totalTableSize = table.Measure();
                    bool tableFits
                        = SizeUtils.IsFitting((Size)remainingSpaceOnCurrentPage, totalTableSize);

                    // With less than 50 DIP left, the table stays on the current page even when it
                    // does not fit, so a nearly full page does not turn into an almost empty one.
                    bool remainingHeightIsNegligible = (remainingSpaceOnCurrentPage?.Height < 50);

                    if (!tableFits && !remainingHeightIsNegligible)
                    {
                        editor.InsertPageBreak();
                    }
                }
            }

            editor.InsertTable(table);
        }

        /// <summary>
        /// inserts a row in the content editor 
        /// risk of overflow is in this case not considered
        /// </summary>
        /// <param name="text"></param>
        public void InsertLine(string text)
        {
            CheckUtils.EnsureNotNull(text);

            editor.InsertLine(text);
        }
        /// <summary>
        /// checks if the remaining page height is too small and issues no line break insert then
        /// </summary>
        public void InsertLineBreak()
        {
            Size? remainingSpaceOnCurrentPage
                = GetRemainingPrintableSpaceOnCurrentPage();

            if (remainingSpaceOnCurrentPage != null)
            {
                // Only a remaining height of exactly zero suppresses the break; any positive
                // height, or an unknown (null) size, still inserts it.
                if (remainingSpaceOnCurrentPage.Value.Height == 0)
                {
                    return;
                }
            }

            editor.InsertLineBreak();
        }
        /// <summary>
        /// inserts a new paragraph in the content editor
        /// </summary>
        public void InsertParagraph()
        {
            editor.InsertParagraph();
        }
        /// <summary>
        /// integrates header and footer and exports the complete document as pdf into a stream
        /// </summary>
        /// <returns>the managed stream</returns>
        public Stream ToPdfFileStream()
        {
            // Headers and footers are added to the pages only here, right before export, so they
            // see the final page count and layout.
            RefreshContentEditor();
            IntegrateHeaderAndFooter();

            MemoryStream documentStream = new MemoryStream();

            PdfFormatProvider provider = new PdfFormatProvider();
            provider.Export(Document, documentStream);

            // The position is left where export stopped, so a caller reading from the start must
            // reset Position first.
            return documentStream;
        }
        /// <summary>
        /// gets editor for body content without header and footer
        /// </summary>
        /// <returns></returns>
        private RadFixedDocumentEditor GetInitializedContentEditor()
        {
            var editorResult =
                new RadFixedDocumentEditor(Document)
                {

                    SectionProperties = { PageMargins = new Thickness()
                    {
                        Top = ManagedRadFixedDocument.TopMargin,
                        Bottom = ManagedRadFixedDocument.BottomMargin,
                        Left = ManagedRadFixedDocument.LeftMargin,
                        Right = ManagedRadFixedDocument.RightMargin
                    }
                }

                };

            return editorResult;
        }

        /// <summary>
        /// standard disposed pattern implementation
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The class has no finalizer, but subclasses that add one are covered.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// standard disposed pattern
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the editor is disposed; the document and the stream returned by
                    // ToPdfFileStream belong to the caller.
                    editor?.Dispose();
                }

                disposedValue = true;
            }
        }
    }
}
