/*
 * Registers a fixed list of embedded TrueType font files with Telerik's static FontsRepository, so
 * later PDF work in the process can use them. For each file name, Load reads the bytes from the
 * embedded resources. It derives family, weight and style from substrings of the name, registers
 * the bytes under that key, and then tries to create the font to check the registration. Success
 * is logged at debug level and failure at error level; nothing is thrown. Because the repository
 * is process-wide state, calling Load again registers the same keys again.
 */
using System.IO;
using System;
using Telerik.Documents.Core.Fonts;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Resources;
using IXSALIA.Library.Utils.Common;
using Telerik.Windows.Documents.Fixed.Model.Fonts;
using IXSALIA.Library.Utils.Logging;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.Font
{
    /// <summary>
    /// Helper to load fonts from the file system.
    /// 
    /// Typically you should call something like:
    /// <code>
    /// FontLoading.Load();
    /// </code>
    /// </summary>
    public static class FontLoading
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(FontLoading));

        public static void Load()
        {
            string[] embeddedFontFileNamesToLoad = GetEmbeddedFontFileNamesToLoad();

            foreach (string embeddedFontFileName in embeddedFontFileNamesToLoad)
            {
                byte[] fontFileContent = EmbeddedResourcesUtils.GetAsBytes(embeddedFontFileName.ToString());

                FontFamily fontFamily = GetFontFamilyFromFontFileName(embeddedFontFileName);
                FontWeight fontWeight = GetFontWeightFromFontFileName(embeddedFontFileName);
                FontStyle fontStyle = GetFontStyleFromFontFileName(embeddedFontFileName);             

                // Registration comes first because TryCreateFont only checks whether a font can be
                // built for the registered family, style and weight. A failed check is logged and
                // the loop goes on with the remaining files.
                FontsRepository.RegisterFont(fontFamily, fontStyle, fontWeight, fontFileContent);

                if (FontsRepository.TryCreateFont(fontFamily, fontStyle, fontWeight, out _))
                {
                    logger.Debug($"Font of font family {fontFamily} from file {embeddedFontFileName} loaded.");
                }
                else
                {
                    logger.Error($"Font of font family {fontFamily} with file {embeddedFontFileName} could not be loaded.");
                }

            }
        }

        /// <summary>
        /// Each name follows the Family_Style_Weight pattern that the three parsers below read. For
        /// example, "Arial_Italic_Bold.ttf" becomes family Arial, style Italic and weight Bold. The
        /// same names are used as resource keys by Load.
        /// </summary>
        private static string[] GetEmbeddedFontFileNamesToLoad()
        {
            ///
            /// configure if additional font files should be added so that they will be applied in telerik
            /// 
            return new string[] {
                    "Arial_Italic_Bold.ttf",
                    "Arial_Italic_Standard.ttf",
                    "Arial_Italic_Thin.ttf",
                    "Arial_Normal_Black.ttf",
                    "Arial_Normal_Bold.ttf",
                    "Arial_Normal_Standard.ttf",
                    "Arial_Normal_Thin.ttf"
            };
        }

        /// <summary>
        /// Any name containing "Arial" maps to family Arial. Every other name becomes a family
        /// named after the whole file name without its extension, so "X_Normal_Bold.ttf" would give
        /// family "X_Normal_Bold".
        /// </summary>
        private static FontFamily GetFontFamilyFromFontFileName(string embeddedFontFileName)
        {
            CheckUtils.EnsureNotNull(embeddedFontFileName);

            if (embeddedFontFileName.Contains("Arial"))
            {
                return new FontFamily("Arial");
            }

            /// if other fonts than Arial are used, the format of the file names must be recognized here
            return new FontFamily(Path.GetFileNameWithoutExtension(embeddedFontFileName));
        }

        // in combination with style
        private static FontWeight GetFontWeightFromFontFileName(string embeddedFontFileName)
        {
            CheckUtils.EnsureNotNull(embeddedFontFileName);

            // The checks run in order and the first match wins, so a name containing both "_Thin"
            // and "_Bold" is treated as Thin.
            if (embeddedFontFileName.Contains("_Thin"))
            {
                return FontWeights.Thin;
            }
            if (embeddedFontFileName.Contains("_Bold"))
            {
                return FontWeights.Bold;
            }
            if (embeddedFontFileName.Contains("_Black"))
            {
                return FontWeights.Black;
            }
            if (embeddedFontFileName.Contains("_Heavy"))
            {
                return FontWeights.Heavy;
            }

            embeddedFontFileName.Contains("_Standard");
            // Names with "_Standard", and names with no recognised weight marker, get Normal
            // weight.
            return FontWeights.Normal;
        }

        // in combination with weight
        private static FontStyle GetFontStyleFromFontFileName(string embeddedFontFileName)
        {
            CheckUtils.EnsureNotNull(embeddedFontFileName);

            // "_Italic" is checked first. Names with "_Normal", and names with no recognised style
            // marker, both end up with Normal style.
            if (embeddedFontFileName.Contains("_Italic"))
            {
                return FontStyles.Italic;
            }
            if (embeddedFontFileName.Contains("_Normal"))
            {
                return FontStyles.Normal;
            }
            if (embeddedFontFileName.Contains("_Oblique"))
            {
                return FontStyles.Oblique;
            }

            return FontStyles.Normal;
      
        }
    }
}
