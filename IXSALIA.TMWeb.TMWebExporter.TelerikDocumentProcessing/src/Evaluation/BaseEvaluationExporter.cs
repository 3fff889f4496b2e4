/*
 * Builds spreadsheet exports for evaluation reports. A subclass gets a workbook from
 * GenerateConfiguredWorkbook, which gives it a theme named "Calvemex", fills it, and then passes
 * it to GenerateExportFile. The settings' FileType picks an XLSX or CSV writer, and the workbook
 * is written into a new MemoryStream that goes back to the caller. Shared constants give
 * subclasses a German culture and a time format.
 */
using System;
using System.Globalization;
using System.IO;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX;
using Telerik.Documents.Common.Model;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Evaluation
{
    /// <summary>
    ///     responsible for creation of spreadsheet documents
    /// </summary>
    public abstract class BaseEvaluationExporter
    {
        /// <summary>
        /// The backslashes escape the colons in this custom TimeSpan format, so 1 h 2 min 3 s
        /// prints as "01:02:03"; whole days are not part of hh.
        /// </summary>
        protected const string TimeSpanFormat = "hh\\:mm\\:ss";
        /// <summary>
        /// Under de-DE the decimal separator is a comma, so 2.5 formats as "2,5".
        /// </summary>
        protected static readonly CultureInfo Culture = new CultureInfo("de-DE");

        /// <summary>
        ///     number of the first row that does not violate license restrictions with respect to the attendance limitation.
        /// </summary>
        /// <see cref="Eq3ReportLimitations.NumberAttendanceDataRows" />
        protected const int StartingRowRegardingLicenseRestrictions = 1;

        protected Stream GenerateExportFile(
            Workbook workbook, BaseEvaluationExportParametersDto settings)
        {
            CheckUtils.EnsureNotNull(workbook, settings);

            // An unsupported file type throws here, before any stream is created.
            WorkbookFormatProviderBase formatProvider = GetFormatProvider(settings.FileType);

            // The caller owns the returned stream and must dispose it; it is not closed here.
            var outStream = new MemoryStream();
            formatProvider.Export(workbook, outStream);
            return outStream;
        }

        protected static void AddCalvemexDocumentTheme(Workbook workbook)
        {
            // Every theme colour is copied unchanged from the default scheme, so only the theme
            // and scheme names become "Calvemex"; the font scheme is reused as is.
            ThemeColorScheme colorScheme = workbook.Theme.ColorScheme;
            var calveMexColorScheme = new ThemeColorScheme(
                "Calvemex",
                colorScheme[ThemeColorType.Background1].Color,
                colorScheme[ThemeColorType.Text1].Color,
                colorScheme[ThemeColorType.Background2].Color,
                colorScheme[ThemeColorType.Text2].Color,
                colorScheme[ThemeColorType.Accent1].Color,
                colorScheme[ThemeColorType.Accent2].Color,
                colorScheme[ThemeColorType.Accent3].Color,
                colorScheme[ThemeColorType.Accent4].Color,
                colorScheme[ThemeColorType.Accent5].Color,
                colorScheme[ThemeColorType.Accent6].Color,
                colorScheme[ThemeColorType.Hyperlink].Color,
                colorScheme[ThemeColorType.FollowedHyperlink].Color
            );

            workbook.Theme = new DocumentTheme(
                "Calvemex",
                calveMexColorScheme,
                workbook.Theme.FontScheme
            );
        }

        protected static string ConvertToTimeSpanString(TimeSpan? timeSpan)
        {
            // Null gives an empty string; otherwise the span becomes a fraction of a day, so 6
            // hours gives 0.25. It uses the current thread culture, not Culture or TimeSpanFormat.
            return timeSpan == null ? string.Empty : timeSpan.Value.TotalDays.ToString();
        }

        protected Workbook GenerateConfiguredWorkbook()
        {
            var workbook = new Workbook();

            // The theme is set on the new, still empty workbook, before the caller adds any
            // sheets.
            AddCalvemexDocumentTheme(workbook);

            return workbook;
        }

        private static WorkbookFormatProviderBase GetFormatProvider(EvaluationExportFileType fileType)
        {
            // Only XLSX and CSV have a writer; any other value throws NotImplementedException.
            switch (fileType)
            {
                case EvaluationExportFileType.XLSX:
                    return new Eq3XlsxFormatProvider();
                case EvaluationExportFileType.CSV:
                    return new CsvFormatProvider();
                default:
                    throw new NotImplementedException(
                        $"not implemented for {fileType}");
            }
        }
    }
}
