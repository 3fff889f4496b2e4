using IXSALIA.Library.Utils.Common;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX
{
    public static class WorksheetUtils
    {
        /// <summary>
        /// Fits every used column to its content, at most maxWidthInCharacters characters wide
        /// (longer texts are cut off in view, not in the cell).
        /// </summary>
        public static void AutoAdjustColumnWidth(this Worksheet worksheet, double maxWidthInCharacters)
        {
            CheckUtils.EnsureNotNull(worksheet);

            CellRange usedCellRange = worksheet.UsedCellRange;
            if (usedCellRange == null)
            {
                return;
            }

            for (int columnIndex = 0; columnIndex <= usedCellRange.ToIndex.ColumnIndex; columnIndex++)
            {
                AutoAdjustColumnWidth(worksheet, columnIndex, maxWidthInCharacters);
            }
        }

        internal static void AutoAdjustColumnWidth(Worksheet worksheet, int columnIndex, double maxWidthInCharacters)
        {
            // A character of the default font is about 7 pixels wide, plus 5 pixels of cell margin.
            double maxWidth = maxWidthInCharacters * 7 + 5;
            ColumnSelection column = worksheet.Columns[columnIndex];
            column.AutoFitWidth();
            if (column.GetWidth().Value.Value > maxWidth)
            {
                column.SetWidth(new ColumnWidth(maxWidth, true));
            }
        }
    }
}
