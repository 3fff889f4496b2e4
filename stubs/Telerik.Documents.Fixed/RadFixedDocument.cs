// Stand-in for Telerik Document Processing (Telerik.Windows.Documents.Fixed.Model): fixed documents and pages; only the members the exporters call, over PDFsharp 6.2.4.
using System;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.Model.Collections;
using Telerik.Windows.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Documents.Fixed.Model.Resources;

namespace Telerik.Windows.Documents.Fixed.Model
{
	public class RadFixedDocument
	{
		public RadFixedDocument()
		{
			Pages = new PageCollection();
		}

		public PageCollection Pages { get; }

		/// <summary>
		/// Appends the pages of the other document after the pages of this one.
		/// </summary>
		public void Merge(RadFixedDocument source)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			foreach (RadFixedPage page in source.Pages.ToList())
			{
				Pages.Add(page);
			}
		}
	}

	public class RadFixedPage
	{
		internal const double PointsPerDip = 72.0 / 96.0;

		/// <summary>
		/// Telerik's RadFixedPage has a public parameterless constructor and a settable Size. This
		/// stub has neither, so a page keeps the size it was created with.
		/// </summary>
		internal RadFixedPage(Size size)
		{
			Size = size;
			Content = new ContentElementCollection();
		}

		/// <summary>
		/// A page read from a PDF; content drawn later goes on top of it.
		/// </summary>
		internal RadFixedPage(PdfPage importedPage)
			: this(new Size(importedPage.Width.Point / PointsPerDip, importedPage.Height.Point / PointsPerDip))
		{
			ImportedPage = importedPage;
		}

		/// <summary>Size in DIP.</summary>
		public Size Size { get; }

		public ContentElementCollection Content { get; }

		internal PdfPage ImportedPage { get; }
	}

	/// <summary>
	/// Something drawn on a page. Coordinates are DIP in the element's own system, which the
	/// transform maps onto the page.
	/// </summary>
	public abstract class ContentElementBase
	{
		internal ContentElementBase(Matrix transform)
		{
			Transform = transform;
		}

		internal Matrix Transform { get; }

		internal void Render(XGraphics graphics)
		{
			XGraphicsState state = graphics.Save();
			graphics.MultiplyTransform(new XMatrix(Transform.M11, Transform.M12, Transform.M21, Transform.M22, Transform.OffsetX, Transform.OffsetY));
			RenderContent(graphics);
			graphics.Restore(state);
		}

		internal abstract void RenderContent(XGraphics graphics);
	}

	internal sealed class TextElement : ContentElementBase
	{
		private readonly string text;
		private readonly XFont font;
		private readonly ColorBase color;
		private readonly double x;
		private readonly double baselineY;

		public TextElement(Matrix transform, string text, XFont font, ColorBase color, double x, double baselineY)
			: base(transform)
		{
			this.text = text;
			this.font = font;
			this.color = color;
			this.x = x;
			this.baselineY = baselineY;
		}

		internal override void RenderContent(XGraphics graphics)
		{
			graphics.DrawString(text, font, new XSolidBrush(color.ToXColor()), x, baselineY, XStringFormats.BaseLineLeft);
		}
	}

	internal sealed class ImageElement : ContentElementBase
	{
		private readonly ImageSource imageSource;
		private readonly Rect rect;

		public ImageElement(Matrix transform, ImageSource imageSource, Rect rect)
			: base(transform)
		{
			this.imageSource = imageSource;
			this.rect = rect;
		}

		internal override void RenderContent(XGraphics graphics)
		{
			using (var stream = new System.IO.MemoryStream(imageSource.Data))
			using (XImage image = XImage.FromStream(stream))
			{
				graphics.DrawImage(image, rect.Left, rect.Top, rect.Width, rect.Height);
			}
		}
	}

	internal sealed class LineElement : ContentElementBase
	{
		private readonly double x1, y1, x2, y2, thickness;
		private readonly ColorBase color;

		public LineElement(Matrix transform, double x1, double y1, double x2, double y2, double thickness, ColorBase color)
			: base(transform)
		{
			this.x1 = x1;
			this.y1 = y1;
			this.x2 = x2;
			this.y2 = y2;
			this.thickness = thickness;
			this.color = color;
		}

		internal override void RenderContent(XGraphics graphics)
		{
			graphics.DrawLine(new XPen(color.ToXColor(), thickness), x1, y1, x2, y2);
		}
	}
}

namespace Telerik.Windows.Documents.Fixed.Model.Collections
{
	using System.Collections;
	using System.Collections.Generic;

	public class PageCollection : IEnumerable<RadFixedPage>
	{
		private readonly List<RadFixedPage> pages = new List<RadFixedPage>();

		public int Count => pages.Count;

		public RadFixedPage this[int index] => pages[index];

		internal void Add(RadFixedPage page) => pages.Add(page);

		public IEnumerator<RadFixedPage> GetEnumerator() => pages.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class ContentElementCollection : IEnumerable<ContentElementBase>
	{
		private readonly List<ContentElementBase> elements = new List<ContentElementBase>();

		internal void Add(ContentElementBase element) => elements.Add(element);

		public IEnumerator<ContentElementBase> GetEnumerator() => elements.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
