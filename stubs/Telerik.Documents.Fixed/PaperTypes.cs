// Stand-in for Telerik Document Processing (Telerik.Windows.Documents.Model): only the members the exporters call.
using System;
using Telerik.Documents.Primitives;

namespace Telerik.Windows.Documents.Model
{
	public enum PaperTypes
	{
		A4
	}

	public static class PaperTypeConverter
	{
		private const double DipPerMillimetre = 96 / 25.4;

		/// <summary>
		/// Portrait size in DIP; A4 is 210 x 297 mm.
		/// </summary>
		public static Size ToSize(PaperTypes paperType)
		{
			switch (paperType)
			{
				case PaperTypes.A4:
					return new Size(210 * DipPerMillimetre, 297 * DipPerMillimetre);
				default:
					throw new ArgumentOutOfRangeException(nameof(paperType), paperType, null);
			}
		}
	}
}
