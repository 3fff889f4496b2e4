// Stand-in for Telerik Document Processing (Telerik.Windows.Documents.Fixed.Model.Editing): the page editor and the flowing document editor; only the members the exporters call, over PDFsharp 6.2.4.
using System;
using PdfSharp.Drawing;
using Telerik.Documents.Core.Fonts;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Documents.Fixed.Model.Data;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;
using Telerik.Windows.Documents.Fixed.Model.Fonts;
using Telerik.Windows.Documents.Fixed.Model.Resources;

namespace Telerik.Windows.Documents.Fixed.Model.Editing
{
	/// <summary>
	/// Draws onto one page at <see cref="Position"/>.
	/// </summary>
	public class FixedContentEditor
	{
		private readonly RadFixedPage page;

		public FixedContentEditor(RadFixedPage page)
		{
			this.page = page ?? throw new ArgumentNullException(nameof(page));
			Position = new MatrixPosition();
			GraphicProperties = new GraphicProperties { FillColor = RgbColors.Black };
		}

		public MatrixPosition Position { get; set; }

		/// <summary>Colour of text whose block names none.</summary>
		internal GraphicProperties GraphicProperties { get; private set; }

		/// <summary>Disposing the result puts the position back.</summary>
		public IDisposable SavePosition()
		{
			MatrixPosition saved = Position.Clone();
			return new Restore(() => Position = saved);
		}

		/// <summary>Disposing the result puts the graphic properties back.</summary>
		public IDisposable SaveProperties()
		{
			GraphicProperties saved = GraphicProperties.Clone();
			return new Restore(() => GraphicProperties = saved);
		}

		/// <summary>Draws the block at its natural size.</summary>
		public void DrawBlock(IBlockElement block)
		{
			if (block == null) throw new ArgumentNullException(nameof(block));
			Size size = block.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			block.Draw(this, new Rect(0, 0, size.Width, size.Height));
		}

		public void DrawBlock(IBlockElement block, Size size)
		{
			if (block == null) throw new ArgumentNullException(nameof(block));
			block.Measure(size);
			block.Draw(this, new Rect(0, 0, size.Width, size.Height));
		}

		internal void AddText(string text, XFont font, ColorBase color, double x, double baselineY)
		{
			page.Content.Add(new TextElement(Position.Matrix, text, font, color ?? GraphicProperties.FillColor ?? RgbColors.Black, x, baselineY));
		}

		internal void AddImage(ImageSource imageSource, Rect rect)
		{
			page.Content.Add(new ImageElement(Position.Matrix, imageSource, rect));
		}

		internal void AddLine(double x1, double y1, double x2, double y2, Border border)
		{
			page.Content.Add(new LineElement(Position.Matrix, x1, y1, x2, y2, border.Thickness, border.Color));
		}

		private sealed class Restore : IDisposable
		{
			private Action action;

			public Restore(Action action)
			{
				this.action = action;
			}

			public void Dispose()
			{
				action?.Invoke();
				action = null;
			}
		}
	}

	/// <summary>
	/// Flows blocks and tables down the pages of a document inside the section margins, starting a
	/// new page when content does not fit.
	/// </summary>
	public class RadFixedDocumentEditor : IDisposable
	{
		private readonly SectionInfo section;
		private bool isDisposed;

		public RadFixedDocumentEditor(RadFixedDocument document)
		{
			Document = document ?? throw new ArgumentNullException(nameof(document));
			SectionProperties = new SectionProperties();
			section = new SectionInfo(SectionProperties);
		}

		public RadFixedDocument Document { get; }

		public SectionProperties SectionProperties { get; }

		public void InsertBlock(IBlockElement block)
		{
			if (block == null) throw new ArgumentNullException(nameof(block));
			EnsurePage();

			IBlockElement current = block;
			while (true)
			{
				Size remaining = section.RemainingSize;
				current.Measure(remaining);
				if (!current.HasPendingContent)
				{
					Place(current, remaining.Width);
					return;
				}

				bool nothingFits = current is IMeasuredContent measured && !measured.HasMeasuredContent;
				if (nothingFits && section.HasFlowContent)
				{
					StartNewPage();
					continue;
				}
				if (nothingFits)
				{
					// Even an empty page is too small for the first line or row: it runs over the
					// bottom margin rather than looping.
					current.Measure(new Size(remaining.Width, double.PositiveInfinity));
					Place(current, remaining.Width);
					return;
				}

				Place(current, remaining.Width);
				current = current.Split();
				StartNewPage();
			}
		}

		public void InsertTable(Table table)
		{
			InsertBlock(table);
		}

		public void InsertLine(string text)
		{
			var block = new Block();
			block.InsertText(text);
			InsertBlock(block);
		}

		/// <summary>Leaves one empty line of the default font.</summary>
		public void InsertLineBreak()
		{
			InsertEmptyLine();
		}

		/// <summary>Starts a new paragraph after an empty one of the default font's line height.</summary>
		public void InsertParagraph()
		{
			InsertEmptyLine();
		}

		/// <summary>Content inserted from now on goes to a new page.</summary>
		public void InsertPageBreak()
		{
			EnsurePage();
			section.Page = null;
		}

		/// <summary>Ends the section: nothing more can be inserted.</summary>
		public void Dispose()
		{
			section.Page = null;
			isDisposed = true;
		}

		private void InsertEmptyLine()
		{
			EnsurePage();
			XFont font = FontBackend.GetFont(new FontFamily(FontsRepository.DefaultFamilyName), FontStyles.Normal, FontWeights.Normal, TextProperties.DefaultFontSize);
			double lineHeight = FontBackend.GetLineHeight(font);
			if (section.RemainingSize.Height < lineHeight)
			{
				section.Page = null;
				return;
			}
			section.CurrentY += lineHeight;
		}

		private void Place(IBlockElement element, double width)
		{
			var editor = new FixedContentEditor(section.Page);
			editor.Position.Translate(SectionProperties.PageMargins.Left, section.CurrentY);
			element.Draw(editor, new Rect(0, 0, width, element.DesiredSize.Height));
			section.CurrentY += element.DesiredSize.Height;
		}

		private void EnsurePage()
		{
			if (isDisposed) throw new ObjectDisposedException(nameof(RadFixedDocumentEditor));
			if (section.Page == null)
			{
				StartNewPage();
			}
		}

		private void StartNewPage()
		{
			var page = new RadFixedPage(SectionProperties.PageSize);
			Document.Pages.Add(page);
			section.Page = page;
			section.CurrentY = SectionProperties.PageMargins.Top;
		}
	}
}
