// Stand-in for Telerik Document Processing (Telerik.Windows.Documents.Fixed.Model.Data): drawing positions and matrix helpers; only the members the exporters call.
using System;
using Telerik.Documents.Primitives;

namespace Telerik.Windows.Documents.Fixed.Model.Data
{
	/// <summary>
	/// Where a content editor draws: a transform from the drawn element's own coordinates to the
	/// page (DIP, y downwards).
	/// </summary>
	public class MatrixPosition
	{
		internal MatrixPosition()
			: this(new Matrix())
		{
		}

		public MatrixPosition(Matrix matrix)
		{
			Matrix = matrix;
		}

		public Matrix Matrix { get; private set; }

		/// <summary>
		/// Moves the origin to (offsetX, offsetY), keeping rotation and scale.
		/// </summary>
		public void Translate(double offsetX, double offsetY)
		{
			Matrix = new Matrix(Matrix.M11, Matrix.M12, Matrix.M21, Matrix.M22, offsetX, offsetY);
		}

		internal MatrixPosition Clone() => new MatrixPosition(Matrix);
	}

	public static class MatrixExtensions
	{
		/// <summary>
		/// Appends a rotation by angle degrees (clockwise on the page) about (centerX, centerY).
		/// </summary>
		public static Matrix Rotate(this Matrix matrix, double angle, double centerX, double centerY)
		{
			double radians = angle * Math.PI / 180;
			double cos = Math.Cos(radians);
			double sin = Math.Sin(radians);
			var rotation = new Matrix(cos, sin, -sin, cos,
				centerX - centerX * cos + centerY * sin,
				centerY - centerX * sin - centerY * cos);
			return matrix * rotation;
		}

		/// <summary>
		/// Appends a shift by (offsetX, offsetY).
		/// </summary>
		public static Matrix Translate(this Matrix matrix, double offsetX, double offsetY)
		{
			return matrix * new Matrix(1, 0, 0, 1, offsetX, offsetY);
		}
	}
}
