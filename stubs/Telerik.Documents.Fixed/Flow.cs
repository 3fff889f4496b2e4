// Stand-in for Telerik Document Processing (Telerik.Windows.Documents.Fixed.Model.Editing.Flow): flow layout types; only the members the exporters call.
using System;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents.Fixed.Model.Editing.Flow
{
	public enum HorizontalAlignment
	{
		Left,
		Center,
		Right
	}

	public enum VerticalAlignment
	{
		Top,
		Center,
		Bottom
	}

	/// <summary>
	/// Content that is measured, then drawn into a rectangle; content that does not fit the
	/// measured height is left pending and taken out by Split.
	/// </summary>
	public interface IBlockElement
	{
		bool HasPendingContent { get; }

		Size DesiredSize { get; }

		Size Measure(Size availableSize);

		void Draw(FixedContentEditor editor, Rect boundingRect);

		IBlockElement Split();
	}

	/// <summary>
	/// Text content that can be measured on its own (a <see cref="Block"/> is one).
	/// </summary>
	public abstract class TextBlock
	{
		public abstract Size Measure();
	}

	public class SectionProperties
	{
		/// <summary>Size in DIP of pages started from now on.</summary>
		public Size PageSize { get; set; } = PaperTypeConverter.ToSize(PaperTypes.A4);

		public Thickness PageMargins { get; set; } = new Thickness(96, 96, 96, 96);
	}

	/// <summary>
	/// Where the flow of a document editor stands: the page being filled and the height used on it.
	/// </summary>
	internal class SectionInfo
	{
		private readonly SectionProperties properties;

		public SectionInfo(SectionProperties properties)
		{
			this.properties = properties;
		}

		/// <summary>Null until content starts a page, and again after a page break.</summary>
		public RadFixedPage Page { get; set; }

		/// <summary>Top of the free space on the page, DIP from the page top.</summary>
		public double CurrentY { get; set; }

		public bool HasFlowContent => Page != null && CurrentY > properties.PageMargins.Top + 1e-6;

		/// <summary>
		/// Width and height left for flow content inside the margins; the whole printable area while
		/// no page is started.
		/// </summary>
		public Size RemainingSize
		{
			get
			{
				Thickness margins = properties.PageMargins;
				Size pageSize = Page?.Size ?? properties.PageSize;
				double top = Page == null ? margins.Top : CurrentY;
				return new Size(Math.Max(0, pageSize.Width - margins.Left - margins.Right),
					Math.Max(0, pageSize.Height - margins.Bottom - top));
			}
		}
	}
}
