// Stand-in for Telerik Document Processing (document themes): only the members the exporters call.
using System.Collections.Generic;
using System.Drawing;

namespace Telerik.Documents.Common.Model
{
	public enum ThemeColorType
	{
		Background1,
		Text1,
		Background2,
		Text2,
		Accent1,
		Accent2,
		Accent3,
		Accent4,
		Accent5,
		Accent6,
		Hyperlink,
		FollowedHyperlink
	}

	public class ThemeColor
	{
		public ThemeColor(Color color)
		{
			Color = color;
		}

		public Color Color { get; }
	}

	/// <summary>
	/// The twelve colours of a theme, given in the order of ThemeColorType.
	/// </summary>
	public class ThemeColorScheme
	{
		private readonly Dictionary<ThemeColorType, ThemeColor> colors = new Dictionary<ThemeColorType, ThemeColor>();

		public ThemeColorScheme(string name, Color background1, Color text1, Color background2, Color text2, Color accent1, Color accent2,
			Color accent3, Color accent4, Color accent5, Color accent6, Color hyperlink, Color followedHyperlink)
		{
			Name = name;
			Color[] all = { background1, text1, background2, text2, accent1, accent2, accent3, accent4, accent5, accent6, hyperlink, followedHyperlink };
			for (int i = 0; i < all.Length; i++)
			{
				colors[(ThemeColorType)i] = new ThemeColor(all[i]);
			}
		}

		public string Name { get; }

		public ThemeColor this[ThemeColorType type] => colors[type];
	}

	public class ThemeFontScheme
	{
		public ThemeFontScheme(string name, string majorFont, string minorFont)
		{
			Name = name;
			MajorFont = majorFont;
			MinorFont = minorFont;
		}

		public string Name { get; }

		public string MajorFont { get; }

		public string MinorFont { get; }
	}

	public class DocumentTheme
	{
		public DocumentTheme(string name, ThemeColorScheme colorScheme, ThemeFontScheme fontScheme)
		{
			Name = name;
			ColorScheme = colorScheme;
			FontScheme = fontScheme;
		}

		public string Name { get; }

		public ThemeColorScheme ColorScheme { get; }

		public ThemeFontScheme FontScheme { get; }

		/// <summary>
		/// The theme a new workbook starts with (the usual office colours, Calibri).
		/// </summary>
		internal static DocumentTheme CreateDefault()
		{
			return new DocumentTheme("Office",
				new ThemeColorScheme("Office",
					Color.FromArgb(0xFF, 0xFF, 0xFF), Color.FromArgb(0x00, 0x00, 0x00), Color.FromArgb(0xE7, 0xE6, 0xE6), Color.FromArgb(0x44, 0x54, 0x6A),
					Color.FromArgb(0x44, 0x72, 0xC4), Color.FromArgb(0xED, 0x7D, 0x31), Color.FromArgb(0xA5, 0xA5, 0xA5), Color.FromArgb(0xFF, 0xC0, 0x00),
					Color.FromArgb(0x5B, 0x9B, 0xD5), Color.FromArgb(0x70, 0xAD, 0x47), Color.FromArgb(0x05, 0x63, 0xC1), Color.FromArgb(0x95, 0x4F, 0x72)),
				new ThemeFontScheme("Office", "Calibri Light", "Calibri"));
		}
	}
}
