// Stand-in for Telerik Document Processing (Telerik.Windows.Documents.Fixed.Model.Editing): blocks, borders and the editors that put them on pages; only the members the exporters call, over PDFsharp 6.2.4.
using System;
using System.Collections.Generic;
using System.Linq;
using PdfSharp.Drawing;
using Telerik.Documents.Core.Fonts;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Documents.Fixed.Model.Data;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Fonts;
using Telerik.Windows.Documents.Fixed.Model.Resources;
using Telerik.Windows.Documents.Fixed.Model.Text;

namespace Telerik.Windows.Documents.Fixed.Model.Editing
{
	public class TextProperties
	{
		internal const double DefaultFontSize = 12;

		/// <summary>Size in DIP of text inserted from now on.</summary>
		public double FontSize { get; set; } = DefaultFontSize;
	}

	/// <summary>
	/// Telerik's GraphicProperties exposes FillColor publicly, but this stub keeps it internal, so
	/// only code inside this assembly can set a text colour.
	/// </summary>
	public class GraphicProperties
	{
		/// <summary>Text colour; null takes the colour of the editor that draws.</summary>
		internal ColorBase FillColor { get; set; }

		internal GraphicProperties Clone() => new GraphicProperties { FillColor = FillColor };
	}

	public enum BorderStyle
	{
		None,
		Single
	}

	public class Border
	{
		public Border(BorderStyle borderStyle)
			: this(1, borderStyle, RgbColors.Black)
		{
		}

		public Border(double thickness, ColorBase color)
			: this(thickness, BorderStyle.Single, color)
		{
		}

		public Border(double thickness, BorderStyle borderStyle, ColorBase color)
		{
			Thickness = thickness;
			BorderStyle = borderStyle;
			Color = color ?? RgbColors.Black;
		}

		internal double Thickness { get; }

		internal BorderStyle BorderStyle { get; }

		internal ColorBase Color { get; }

		internal bool IsVisible => BorderStyle != BorderStyle.None && Thickness > 0;
	}

	/// <summary>
	/// Tells whether the part that fits the last measured height holds anything.
	/// </summary>
	internal interface IMeasuredContent
	{
		bool HasMeasuredContent { get; }
	}

	/// <summary>
	/// A paragraph of text runs, line breaks and images, wrapped to the width it is measured with.
	/// </summary>
	public class Block : TextBlock, IBlockElement, IMeasuredContent
	{
		private const double Tolerance = 1e-6;

		private readonly List<InlineItem> items = new List<InlineItem>();
		private List<Line> measuredLines = new List<Line>();
		private List<Line> pendingLines = new List<Line>();
		private bool isMeasured;

		public Block()
		{
			TextProperties = new TextProperties();
			GraphicProperties = new GraphicProperties();
		}

		public double SpacingBefore { get; set; }

		public double SpacingAfter { get; set; }

		public double LeftIndent { get; set; }

		public double RightIndent { get; set; }

		public HorizontalAlignment HorizontalAlignment { get; set; }

		public VerticalAlignment VerticalAlignment { get; set; }

		public TextProperties TextProperties { get; }

		public GraphicProperties GraphicProperties { get; }

		/// <summary>True when the block holds no text and no image.</summary>
		public bool IsEmpty => items.All(item => item is TextRun run && (run.IsLineBreak || run.Text.Length == 0));

		public bool HasPendingContent => pendingLines.Count > 0;

		bool IMeasuredContent.HasMeasuredContent => measuredLines.Count > 0;

		public Size DesiredSize { get; private set; }

		public void InsertText(string text)
		{
			InsertText(new FontFamily(FontsRepository.DefaultFamilyName), FontStyles.Normal, FontWeights.Normal, text);
		}

		public void InsertText(FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, string text)
		{
			string[] lines = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				if (i > 0) InsertLineBreak(fontFamily, fontStyle, fontWeight);
				AddItem(new TextRun(lines[i], fontFamily, fontStyle, fontWeight, TextProperties.FontSize, GraphicProperties.FillColor, false));
			}
		}

		public void Insert(TextFragment textFragment)
		{
			if (textFragment == null) throw new ArgumentNullException(nameof(textFragment));
			FontBase font = textFragment.Font;
			AddItem(new TextRun(textFragment.Text,
				font?.FontFamily ?? new FontFamily(FontsRepository.DefaultFamilyName),
				font?.FontStyle ?? FontStyles.Normal,
				font?.FontWeight ?? FontWeights.Normal,
				textFragment.FontSize, GraphicProperties.FillColor, false));
		}

		public void InsertLineBreak()
		{
			InsertLineBreak(new FontFamily(FontsRepository.DefaultFamilyName), FontStyles.Normal, FontWeights.Normal);
		}

		public void InsertImage(ImageSource imageSource, double width, double height)
		{
			if (imageSource == null) throw new ArgumentNullException(nameof(imageSource));
			AddItem(new ImageItem(imageSource, width, height));
		}

		public override Size Measure()
		{
			return Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
		}

		/// <summary>
		/// Wraps the content to the available width; lines beyond the available height stay pending.
		/// </summary>
		public Size Measure(Size availableSize)
		{
			double contentWidth = Math.Max(0, availableSize.Width - LeftIndent - RightIndent);
			List<Line> lines = Layout(contentWidth);
			double heightBudget = availableSize.Height - SpacingBefore - SpacingAfter;

			double height = 0;
			int fitting = 0;
			while (fitting < lines.Count && height + lines[fitting].Height <= heightBudget + Tolerance)
			{
				height += lines[fitting].Height;
				fitting++;
			}

			measuredLines = lines.Take(fitting).ToList();
			pendingLines = lines.Skip(fitting).ToList();
			double width = measuredLines.Count == 0 ? 0 : measuredLines.Max(line => line.Width);
			DesiredSize = new Size(width + LeftIndent + RightIndent, SpacingBefore + height + SpacingAfter);
			isMeasured = true;
			return DesiredSize;
		}

		/// <summary>
		/// Takes the pending lines out into a new block with the same settings.
		/// </summary>
		public IBlockElement Split()
		{
			var rest = new Block
			{
				SpacingBefore = SpacingBefore,
				SpacingAfter = SpacingAfter,
				LeftIndent = LeftIndent,
				RightIndent = RightIndent,
				HorizontalAlignment = HorizontalAlignment,
				VerticalAlignment = VerticalAlignment
			};
			rest.TextProperties.FontSize = TextProperties.FontSize;
			rest.GraphicProperties.FillColor = GraphicProperties.FillColor;

			for (int i = 0; i < pendingLines.Count; i++)
			{
				if (i > 0) rest.items.Add(pendingLines[i - 1].LineBreak);
				foreach (Piece piece in pendingLines[i].Pieces)
				{
					rest.items.Add(piece.Item is TextRun run ? run.WithText(piece.Text) : piece.Item);
				}
			}
			pendingLines = new List<Line>();
			return rest;
		}

		public void Draw(FixedContentEditor editor, Rect boundingRect)
		{
			if (editor == null) throw new ArgumentNullException(nameof(editor));
			if (!isMeasured) Measure(new Size(boundingRect.Width, double.PositiveInfinity));

			double y = boundingRect.Top + SpacingBefore + Offset(boundingRect.Height - DesiredSize.Height, (int)VerticalAlignment);
			double lineSpace = boundingRect.Width - LeftIndent - RightIndent;
			foreach (Line line in measuredLines)
			{
				double x = boundingRect.Left + LeftIndent + Offset(lineSpace - line.Width, (int)HorizontalAlignment);
				double baseline = y + line.Ascent;
				foreach (Piece piece in line.Pieces)
				{
					if (piece.Item is ImageItem image)
					{
						editor.AddImage(image.Source, new Rect(x, baseline - image.Height, image.Width, image.Height));
					}
					else if (piece.Text.Length > 0)
					{
						var run = (TextRun)piece.Item;
						editor.AddText(piece.Text, run.Font, run.Color, x, baseline);
					}
					x += piece.Width;
				}
				y += line.Height;
			}
		}

		/// <summary>0 start, 1 centre, 2 end of the free space; never before the start.</summary>
		private static double Offset(double freeSpace, int alignment)
		{
			if (freeSpace <= 0 || double.IsInfinity(freeSpace)) return 0;
			return alignment == 1 ? freeSpace / 2 : alignment == 2 ? freeSpace : 0;
		}

		private void InsertLineBreak(FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight)
		{
			AddItem(new TextRun(string.Empty, fontFamily, fontStyle, fontWeight, TextProperties.FontSize, GraphicProperties.FillColor, true));
		}

		private void AddItem(InlineItem item)
		{
			items.Add(item);
			isMeasured = false;
		}

		private List<Line> Layout(double maxWidth)
		{
			var lines = new List<Line>();
			var current = new Line();
			foreach (InlineItem item in items)
			{
				if (item is ImageItem image)
				{
					if (current.Pieces.Count > 0 && current.Width + image.Width > maxWidth + Tolerance)
					{
						lines.Add(current.Finish());
						current = new Line();
					}
					current.Add(new Piece(image, string.Empty, image.Width), image.Height, 0);
					continue;
				}

				var run = (TextRun)item;
				XFont font = run.Font;
				double ascent = FontBackend.GetAscent(font);
				double descent = FontBackend.GetLineHeight(font) - ascent;
				if (run.IsLineBreak)
				{
					current.Add(null, ascent, descent);
					current.LineBreak = run;
					lines.Add(current.Finish());
					current = new Line();
					continue;
				}

				if (run.Text.Length == 0)
				{
					current.Add(new Piece(run, string.Empty, 0), ascent, descent);
					continue;
				}

				foreach (string word in SplitWords(run.Text))
				{
					Piece last = current.Pieces.LastOrDefault();
					bool continuesRun = last != null && ReferenceEquals(last.Item, run);
					string candidate = continuesRun ? last.Text + word : word;
					double lineWidthBefore = current.Width - (continuesRun ? last.Width : 0);
					double candidateWidth = FontBackend.MeasureWidth(candidate.TrimEnd(' '), font);
					if (current.Pieces.Count > 0 && lineWidthBefore + candidateWidth > maxWidth + Tolerance)
					{
						lines.Add(current.Finish());
						current = new Line();
						continuesRun = false;
						candidate = word;
					}
					if (continuesRun)
					{
						current.Pieces.RemoveAt(current.Pieces.Count - 1);
						current.Width -= last.Width;
					}
					current.Add(new Piece(run, candidate, FontBackend.MeasureWidth(candidate, font)), ascent, descent);
				}
			}
			if (current.Pieces.Count > 0)
			{
				lines.Add(current.Finish());
			}
			return lines;
		}

		/// <summary>Words, each with the spaces that follow it.</summary>
		private static IEnumerable<string> SplitWords(string text)
		{
			int start = 0;
			for (int i = 1; i <= text.Length; i++)
			{
				if (i == text.Length || (text[i] != ' ' && text[i - 1] == ' '))
				{
					yield return text.Substring(start, i - start);
					start = i;
				}
			}
		}

		private abstract class InlineItem
		{
		}

		private sealed class TextRun : InlineItem
		{
			private readonly FontFamily fontFamily;
			private readonly FontStyle fontStyle;
			private readonly FontWeight fontWeight;
			private readonly double fontSize;

			public TextRun(string text, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, double fontSize, ColorBase color, bool isLineBreak)
			{
				Text = text ?? string.Empty;
				this.fontFamily = fontFamily;
				this.fontStyle = fontStyle;
				this.fontWeight = fontWeight;
				this.fontSize = fontSize;
				Color = color;
				IsLineBreak = isLineBreak;
			}

			public string Text { get; }

			public ColorBase Color { get; }

			public bool IsLineBreak { get; }

			public XFont Font => FontBackend.GetFont(fontFamily, fontStyle, fontWeight, fontSize);

			public TextRun WithText(string text) => new TextRun(text, fontFamily, fontStyle, fontWeight, fontSize, Color, false);

			public TextRun AsLineBreak() => new TextRun(string.Empty, fontFamily, fontStyle, fontWeight, fontSize, Color, true);
		}

		private sealed class ImageItem : InlineItem
		{
			public ImageItem(ImageSource source, double width, double height)
			{
				Source = source;
				Width = width;
				Height = height;
			}

			public ImageSource Source { get; }

			public double Width { get; }

			public double Height { get; }
		}

		private sealed class Piece
		{
			public Piece(InlineItem item, string text, double width)
			{
				Item = item;
				Text = text;
				Width = width;
			}

			public InlineItem Item { get; }

			public string Text { get; }

			public double Width { get; }
		}

		private sealed class Line
		{
			public List<Piece> Pieces { get; } = new List<Piece>();

			public double Width { get; set; }

			public double Ascent { get; private set; }

			public double Descent { get; private set; }

			public double Height => Ascent + Descent;

			/// <summary>The break that ended the line, if one did; kept when pending lines are split off.</summary>
			public TextRun LineBreak { get; set; }

			public void Add(Piece piece, double ascent, double descent)
			{
				if (piece != null)
				{
					Pieces.Add(piece);
					Width += piece.Width;
				}
				Ascent = Math.Max(Ascent, ascent);
				Descent = Math.Max(Descent, descent);
			}

			/// <summary>Trailing spaces take no room at the end of a line.</summary>
			public Line Finish()
			{
				Piece last = Pieces.LastOrDefault();
				if (last != null && last.Item is TextRun run && last.Text.EndsWith(" "))
				{
					string trimmed = last.Text.TrimEnd(' ');
					Pieces[Pieces.Count - 1] = new Piece(run, trimmed, FontBackend.MeasureWidth(trimmed, run.Font));
					Width += Pieces[Pieces.Count - 1].Width - last.Width;
				}
				if (LineBreak == null)
				{
					LineBreak = Pieces.Select(piece => piece.Item).OfType<TextRun>().Select(textRun => textRun.AsLineBreak()).LastOrDefault()
						?? new TextRun(string.Empty, new FontFamily(FontsRepository.DefaultFamilyName), FontStyles.Normal, FontWeights.Normal, TextProperties.DefaultFontSize, null, true);
				}
				return this;
			}
		}
	}
}
