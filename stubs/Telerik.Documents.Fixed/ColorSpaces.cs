// Stand-in for Telerik Document Processing (Telerik.Windows.Documents.Fixed.Model.ColorSpaces): only the members the exporters call, over PDFsharp 6.2.4.
using PdfSharp.Drawing;

namespace Telerik.Windows.Documents.Fixed.Model.ColorSpaces
{
	public abstract class ColorBase
	{
		internal abstract XColor ToXColor();
	}

	public class RgbColor : ColorBase
	{
		public RgbColor(byte r, byte g, byte b)
		{
			R = r;
			G = g;
			B = b;
		}

		internal byte R { get; }

		internal byte G { get; }

		internal byte B { get; }

		internal override XColor ToXColor() => XColor.FromArgb(R, G, B);
	}

	public static class RgbColors
	{
		public static RgbColor Black => new RgbColor(0, 0, 0);
	}
}
