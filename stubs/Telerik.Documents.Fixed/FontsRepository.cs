// Stand-in for Telerik Document Processing (Telerik.Windows.Documents.Fixed.Model.Fonts): the font registry the exporters fill and use, over PDFsharp 6.2.4.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using Telerik.Documents.Core.Fonts;

namespace Telerik.Windows.Documents.Fixed.Model.Fonts
{
	/// <summary>
	/// A font face: family, style and weight.
	/// </summary>
	public class FontBase
	{
		internal FontBase(FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight)
		{
			FontFamily = fontFamily;
			FontStyle = fontStyle;
			FontWeight = fontWeight;
		}

		internal FontFamily FontFamily { get; }

		internal FontStyle FontStyle { get; }

		internal FontWeight FontWeight { get; }
	}

	/// <summary>
	/// Telerik's FontsRepository also offers the standard PDF fonts, such as Helvetica and Courier,
	/// as static members. This stub has none of them and knows only registered faces, falling back
	/// to a sans serif system font when no face of the family is registered.
	/// </summary>
	public static class FontsRepository
	{
		internal const string DefaultFamilyName = "Arial";

		private static readonly object sync = new object();
		private static readonly Dictionary<string, byte[]> registeredFonts = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Registers the TrueType data of one face; a later registration of the same face replaces it.
		/// </summary>
		public static void RegisterFont(FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, byte[] data)
		{
			if (fontFamily == null) throw new ArgumentNullException(nameof(fontFamily));
			if (data == null || data.Length == 0) throw new ArgumentException("font data is empty", nameof(data));
			lock (sync)
			{
				registeredFonts[Key(fontFamily.Source, fontStyle.IsSlanted, fontWeight.Weight)] = data;
			}
		}

		/// <summary>
		/// True when the face was registered.
		/// </summary>
		public static bool TryCreateFont(FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, out FontBase font)
		{
			if (fontFamily == null) throw new ArgumentNullException(nameof(fontFamily));
			lock (sync)
			{
				if (registeredFonts.ContainsKey(Key(fontFamily.Source, fontStyle.IsSlanted, fontWeight.Weight)))
				{
					font = new FontBase(fontFamily, fontStyle, fontWeight);
					return true;
				}
			}
			font = null;
			return false;
		}

		private static string Key(string family, bool slanted, int weight) => $"{family}|{(slanted ? "i" : "n")}|{weight}";

		/// <summary>
		/// Face data for family/style/weight: the registered face, else the registered face of the
		/// family nearest in style and weight, else a sans serif face of the system.
		/// </summary>
		internal static byte[] FindFontData(string family, bool slanted, int weight, out bool simulateBold, out bool simulateItalic)
		{
			simulateBold = false;
			simulateItalic = false;
			lock (sync)
			{
				var candidates = registeredFonts
					.Select(entry => new { Parts = entry.Key.Split('|'), Data = entry.Value })
					.Where(entry => string.Equals(entry.Parts[0], family, StringComparison.OrdinalIgnoreCase))
					.OrderBy(entry => (entry.Parts[1] == "i") == slanted ? 0 : 1)
					.ThenBy(entry => Math.Abs(int.Parse(entry.Parts[2]) - weight))
					.ToList();
				if (candidates.Count > 0)
				{
					var best = candidates[0];
					simulateItalic = slanted && best.Parts[1] != "i";
					simulateBold = weight >= 600 && int.Parse(best.Parts[2]) < 600;
					return best.Data;
				}
			}
			return SystemFonts.Find(slanted, weight >= 600, out simulateBold, out simulateItalic);
		}

		/// <summary>
		/// Sans serif faces found in the system's font folders (Liberation Sans, else DejaVu Sans).
		/// </summary>
		private static class SystemFonts
		{
			private static readonly string[] folders = { "/usr/share/fonts", "/usr/local/share/fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) };

			private static readonly string[][] faceFiles =
			{
				new[] { "LiberationSans-Regular.ttf", "LiberationSans-Bold.ttf", "LiberationSans-Italic.ttf", "LiberationSans-BoldItalic.ttf" },
				new[] { "DejaVuSans.ttf", "DejaVuSans-Bold.ttf", "DejaVuSans-Oblique.ttf", "DejaVuSans-BoldOblique.ttf" },
				new[] { "arial.ttf", "arialbd.ttf", "ariali.ttf", "arialbi.ttf" }
			};

			private static readonly Dictionary<string, string> filesByName = ListFontFiles();

			public static byte[] Find(bool italic, bool bold, out bool simulateBold, out bool simulateItalic)
			{
				int wanted = (bold ? 1 : 0) + (italic ? 2 : 0);
				foreach (string[] faces in faceFiles)
				{
					// Wanted face first, then the regular face with simulated style.
					foreach (int index in new[] { wanted, 0 })
					{
						if (filesByName.TryGetValue(faces[index], out string path))
						{
							simulateBold = bold && (index & 1) == 0;
							simulateItalic = italic && (index & 2) == 0;
							return File.ReadAllBytes(path);
						}
					}
				}
				throw new InvalidOperationException("no font registered and no sans serif system font found");
			}

			private static Dictionary<string, string> ListFontFiles()
			{
				var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (string folder in folders.Where(folder => !string.IsNullOrEmpty(folder) && Directory.Exists(folder)))
				{
					foreach (string file in Directory.EnumerateFiles(folder, "*.ttf", SearchOption.AllDirectories))
					{
						string name = Path.GetFileName(file);
						if (!result.ContainsKey(name)) result[name] = file;
					}
				}
				return result;
			}
		}
	}

	/// <summary>
	/// Measures text and hands fonts to PDFsharp. Family names given to PDFsharp carry style and
	/// weight ("Arial|i|700"), which the resolver below decodes.
	/// </summary>
	internal static class FontBackend
	{
		private static readonly object sync = new object();
		private static readonly Dictionary<string, XFont> fonts = new Dictionary<string, XFont>();
		private static XGraphics measureContext;

		static FontBackend()
		{
			if (GlobalFontSettings.FontResolver == null)
			{
				GlobalFontSettings.FontResolver = new Resolver();
			}
		}

		public static XFont GetFont(FontFamily family, FontStyle style, FontWeight weight, double size)
		{
			string name = $"{(family ?? new FontFamily(FontsRepository.DefaultFamilyName)).Source}|{(style.IsSlanted ? "i" : "n")}|{(weight.Weight == 0 ? 400 : weight.Weight)}";
			string key = name + "|" + size.ToString(System.Globalization.CultureInfo.InvariantCulture);
			lock (sync)
			{
				if (!fonts.TryGetValue(key, out XFont font))
				{
					font = new XFont(name, size, XFontStyleEx.Regular);
					fonts[key] = font;
				}
				return font;
			}
		}

		public static double MeasureWidth(string text, XFont font)
		{
			if (string.IsNullOrEmpty(text)) return 0;
			lock (sync)
			{
				if (measureContext == null)
				{
					measureContext = XGraphics.CreateMeasureContext(new XSize(10000, 10000), XGraphicsUnit.Point, XPageDirection.Downwards);
				}
				return measureContext.MeasureString(text, font).Width;
			}
		}

		public static double GetAscent(XFont font) => font.Metrics.Ascent * font.Size / font.Metrics.UnitsPerEm;

		public static double GetLineHeight(XFont font) => font.GetHeight();

		private class Resolver : IFontResolver
		{
			public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
			{
				string[] parts = familyName.Split('|');
				string family = parts[0];
				bool slanted = italic || (parts.Length > 1 && parts[1] == "i");
				int weight = parts.Length > 2 && int.TryParse(parts[2], out int w) ? w : (bold ? 700 : 400);
				FontsRepository.FindFontData(family, slanted, weight, out bool simulateBold, out bool simulateItalic);
				return new FontResolverInfo($"{family}|{(slanted ? "i" : "n")}|{weight}", simulateBold, simulateItalic);
			}

			public byte[] GetFont(string faceName)
			{
				string[] parts = faceName.Split('|');
				return FontsRepository.FindFontData(parts[0], parts[1] == "i", int.Parse(parts[2]), out _, out _);
			}
		}
	}
}
