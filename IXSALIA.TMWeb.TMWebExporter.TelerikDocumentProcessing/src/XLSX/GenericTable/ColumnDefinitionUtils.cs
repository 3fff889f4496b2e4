/*
 * Shared cell formats for generic table columns, plus a mapping from the time span rendering type
 * of an evaluation export to the format that fits it. Each format is a static object that every
 * column using it shares.
 */
using System;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX.GenericTable
{
    public static class ColumnDefinitionUtils
    {
        /// <summary>
        /// Whole numbers without decimals, so 3.6 shows as 4 while the cell keeps 3.6.
        /// </summary>
        public static readonly CellValueFormat IntCellFormat = new CellValueFormat("0");

        public static readonly CellValueFormat DateCellFormat = new CellValueFormat("dd.mm.yyyy");

        /// <summary>
        /// Elapsed hours and minutes, so a day fraction over 24 hours shows e.g. 30:15.
        /// </summary>
        public static readonly CellValueFormat TimeSpanCellFormat = new CellValueFormat("[h]:mm");

        /// <summary>
        /// Two decimals, the format paired with AsDouble rendering: 7.5 shows as 7.50.
        /// </summary>
        public static readonly CellValueFormat DecimalCellFormat = new CellValueFormat("0.00");

        /// <summary>
        /// The format matching the cell values Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType makes.
        /// </summary>
        public static CellValueFormat GetCellValueFormatFromRenderingType(EvaluationExportTimeSpanRenderingType renderingType)
        {
            switch (renderingType)
            {
                case EvaluationExportTimeSpanRenderingType.AsTimeSpan:
                    return TimeSpanCellFormat;
                case EvaluationExportTimeSpanRenderingType.AsDouble:
                    return DecimalCellFormat;
                default:
                    // Any other rendering type has no matching format and fails here instead of
                    // falling back to the general format.
                    throw new NotSupportedException($"not supported rendering type {renderingType}");
            }
        }
    }
}
