// Stand-in for Telerik Document Processing (Telerik.Windows.Documents.Fixed.Model.Text): only the members the exporters call.
using Telerik.Windows.Documents.Fixed.Model.Fonts;

namespace Telerik.Windows.Documents.Fixed.Model.Text
{
	public class TextFragment
	{
		public TextFragment(string text)
		{
			Text = text ?? string.Empty;
		}

		internal string Text { get; }

		/// <summary>Size in DIP.</summary>
		public double FontSize { get; set; } = Editing.TextProperties.DefaultFontSize;

		/// <summary>Null means the default font.</summary>
		public FontBase Font { get; set; }
	}
}
