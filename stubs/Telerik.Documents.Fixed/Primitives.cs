// Stand-in for Telerik Document Processing (Telerik.Documents.Primitives): only the members the exporters call; sizes in DIP (1/96 inch).
using System;

namespace Telerik.Documents.Primitives
{
	public struct Size
	{
		public Size(double width, double height)
		{
			Width = width;
			Height = height;
		}

		public double Width { get; }

		public double Height { get; }
	}

	public struct Rect
	{
		public Rect(double left, double top, double width, double height)
		{
			Left = left;
			Top = top;
			Width = width;
			Height = height;
		}

		public double Left { get; }

		public double Top { get; }

		public double Width { get; }

		public double Height { get; }
	}

	public struct Thickness
	{
		public Thickness(double left, double top, double right, double bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public double Left { get; set; }

		public double Top { get; set; }

		public double Right { get; set; }

		public double Bottom { get; set; }
	}

	/// <summary>
	/// Affine transform in row-vector form (point * matrix), as the drawing back end uses it.
	/// The default value is the identity: the diagonal is kept as its difference to 1.
	/// </summary>
	public struct Matrix
	{
		private double m11MinusOne;
		private double m22MinusOne;

		internal Matrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
		{
			m11MinusOne = m11 - 1;
			M12 = m12;
			M21 = m21;
			m22MinusOne = m22 - 1;
			OffsetX = offsetX;
			OffsetY = offsetY;
		}

		internal double M11 => m11MinusOne + 1;

		internal double M12 { get; }

		internal double M21 { get; }

		internal double M22 => m22MinusOne + 1;

		internal double OffsetX { get; }

		internal double OffsetY { get; }

		/// <summary>
		/// a * b applies a first, then b.
		/// </summary>
		public static Matrix operator *(Matrix a, Matrix b)
		{
			return new Matrix(
				a.M11 * b.M11 + a.M12 * b.M21,
				a.M11 * b.M12 + a.M12 * b.M22,
				a.M21 * b.M11 + a.M22 * b.M21,
				a.M21 * b.M12 + a.M22 * b.M22,
				a.OffsetX * b.M11 + a.OffsetY * b.M21 + b.OffsetX,
				a.OffsetX * b.M12 + a.OffsetY * b.M22 + b.OffsetY);
		}
	}
}
