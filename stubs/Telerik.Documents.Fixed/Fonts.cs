// Stand-in for Telerik Document Processing (Telerik.Documents.Core.Fonts): only the members the exporters call.
using System;

namespace Telerik.Documents.Core.Fonts
{
	public class FontFamily
	{
		public FontFamily(string familyName)
		{
			Source = familyName ?? throw new ArgumentNullException(nameof(familyName));
		}

		internal string Source { get; }

		public override string ToString() => Source;
	}

	public struct FontStyle : IEquatable<FontStyle>
	{
		internal FontStyle(int value)
		{
			Value = value;
		}

		/// <summary>0 normal, 1 oblique, 2 italic.</summary>
		internal int Value { get; }

		internal bool IsSlanted => Value != 0;

		public bool Equals(FontStyle other) => Value == other.Value;

		public override bool Equals(object obj) => obj is FontStyle other && Equals(other);

		public override int GetHashCode() => Value;

		public override string ToString() => Value == 0 ? "Normal" : Value == 1 ? "Oblique" : "Italic";
	}

	public static class FontStyles
	{
		public static FontStyle Normal => new FontStyle(0);

		public static FontStyle Oblique => new FontStyle(1);

		public static FontStyle Italic => new FontStyle(2);
	}

	public struct FontWeight : IEquatable<FontWeight>
	{
		internal FontWeight(int weight)
		{
			Weight = weight;
		}

		/// <summary>OpenType weight class, 100 (thin) to 900 (black).</summary>
		internal int Weight { get; }

		public bool Equals(FontWeight other) => Weight == other.Weight;

		public override bool Equals(object obj) => obj is FontWeight other && Equals(other);

		public override int GetHashCode() => Weight;

		public override string ToString() => Weight.ToString();
	}

	/// <summary>
	/// This stub has only Thin, Normal, Bold, Black and Heavy, while Telerik's FontWeights also has
	/// weights such as Light, Medium and SemiBold.
	/// </summary>
	public static class FontWeights
	{
		public static FontWeight Thin => new FontWeight(100);

		public static FontWeight Normal => new FontWeight(400);

		public static FontWeight Bold => new FontWeight(700);

		public static FontWeight Black => new FontWeight(900);

		public static FontWeight Heavy => new FontWeight(900);
	}
}
