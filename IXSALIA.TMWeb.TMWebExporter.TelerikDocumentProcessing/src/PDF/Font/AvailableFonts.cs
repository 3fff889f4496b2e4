/*
 * Font names are built by joining a family, a style indicator and a weight indicator, in that
 * order. For example, ArialItalicBold is "Arial" + "_Italic" + "_Bold", which gives
 * "Arial_Italic_Bold".
 */
namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.Font;

public static class AvailableFonts
{
    /// <summary>
    /// The default refers to the family name only, without style or weight indicators.
    /// </summary>
    public const string DefaultFontFamilyName = ArialFamilyName;
    //font families
    public const string ArialFamilyName = "Arial";
    /// <summary>
    /// C# const initializers may refer to constants declared further down, so these combinations
    /// compile even though the indicators come later.
    /// </summary>
    public const string ArialItalicBold = ArialFamilyName + IndicatorForFontStyleItalicInFileName + IndicatorForFontWeightBoldInFileName;
    public const string ArialItalicStandard = ArialFamilyName + IndicatorForFontStyleItalicInFileName + IndicatorForFontWeightNormalInFileName;
    public const string ArialItalicThin = ArialFamilyName + IndicatorForFontStyleItalicInFileName + IndicatorForFontWeightThinInFileName;
    public const string ArialNormalBold = ArialFamilyName + IndicatorForFontStyleNormalInFileName + IndicatorForFontWeightBoldInFileName;
    /// <summary>
    /// "Standard" is the weight part of the name, so the plain font is "Arial_Normal_Standard".
    /// </summary>
    public const string ArialNormalStandard= ArialFamilyName + IndicatorForFontStyleNormalInFileName + IndicatorForFontWeightNormalInFileName;
    public const string ArialNormalThin = ArialFamilyName + IndicatorForFontStyleNormalInFileName + IndicatorForFontWeightThinInFileName;
    public const string ArialNormalBlack = ArialFamilyName + IndicatorForFontStyleNormalInFileName + IndicatorForFontWeightBlackInFileName;

    /// <summary>
    /// Each weight indicator starts with an underscore, so joined names keep their parts apart.
    /// </summary>
    public const string IndicatorForFontWeightThinInFileName = "_Thin";
    public const string IndicatorForFontWeightBoldInFileName = "_Bold";
    public const string IndicatorForFontWeightNormalInFileName = "_Standard";
    public const string IndicatorForFontWeightBlackInFileName = "_Black";
    public const string IndicatorForFontWeightHeavyInFileName = "_Heavy";

    public const string IndicatorForFontStyleNormalInFileName = "_Normal";
    public const string IndicatorForFontStyleItalicInFileName = "_Italic";
    public const string IndicatorForFontStyleObliqueInFileName = "_Oblique";
}
