/*
 * Copies a spreadsheet workbook into a ClosedXML workbook and saves that to a stream.
 * ExportOverride adds one ClosedXML sheet per worksheet, in workbook order and under the same
 * name, and hands each pair to WriteWorksheet. WriteWorksheet walks the used range row by row,
 * copying custom row heights and calling WriteCell for every cell, then copies custom column
 * widths and finally frozen panes. Every zero-based index becomes a one-based ClosedXML row or
 * column.
 */
using System.IO;
using ClosedXML.Excel;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX
{
    /// <summary>
    /// Writes a workbook as an Office Open XML spreadsheet (xlsx) through ClosedXML: every worksheet
    /// with its cell values, number formats, bold and wrapped cells, column widths, row heights and
    /// frozen panes.
    /// </summary>
    public class Eq3XlsxFormatProvider : WorkbookFormatProviderBase
    {
        protected override void ExportOverride(Workbook workbook, Stream output)
        {
            // The ClosedXML workbook is disposed here, but output is left open for the caller.
            using (var xlWorkbook = new XLWorkbook())
            {
                foreach (Worksheet worksheet in workbook.Worksheets)
                {
                    WriteWorksheet(worksheet, xlWorkbook.Worksheets.Add(worksheet.Name));
                }

                // Nothing reaches output until every sheet has been filled.
                xlWorkbook.SaveAs(output);
            }
        }

        private static void WriteWorksheet(Worksheet worksheet, IXLWorksheet xlWorksheet)
        {
            CellRange usedCellRange = worksheet.UsedCellRange;
            // An empty sheet has no used range, so only its frozen panes are copied.
            if (usedCellRange != null)
            {
                // Starts at row and column 0, not at the range's first index, so leading blank
                // rows and columns are visited too; a used range B3:D5 walks rows 0 to 4 and
                // columns 0 to 3.
                for (int rowIndex = 0; rowIndex <= usedCellRange.ToIndex.RowIndex; rowIndex++)
                {
                    RowHeight height = worksheet.Rows[rowIndex].GetHeight().Value;
                    // Only custom heights are copied, so the rest keep ClosedXML's default; e.g.
                    // 20 pixels become 15 points.
                    if (height.IsCustom)
                    {
                        // Pixels (1/96 inch) to points (1/72 inch).
                        xlWorksheet.Row(rowIndex + 1).Height = height.Value * 72 / 96;
                    }

                    for (int columnIndex = 0; columnIndex <= usedCellRange.ToIndex.ColumnIndex; columnIndex++)
                    {
                        // ClosedXML counts rows and columns from 1, hence the +1.
                        WriteCell(worksheet.Cells[rowIndex, columnIndex], xlWorksheet.Cell(rowIndex + 1, columnIndex + 1));
                    }
                }

                for (int columnIndex = 0; columnIndex <= usedCellRange.ToIndex.ColumnIndex; columnIndex++)
                {
                    ColumnWidth width = worksheet.Columns[columnIndex].GetWidth().Value;
                    // Only custom widths are copied; e.g. 75 pixels become (75 - 5) / 7 = 10
                    // characters.
                    if (width.IsCustom)
                    {
                        // Pixels to characters of the default font (7 pixels each, 5 pixels margin).
                        xlWorksheet.Column(columnIndex + 1).Width = (width.Value - 5) / 7;
                    }
                }
            }

            if (worksheet.ViewState.FrozenRowsCount > 0 || worksheet.ViewState.FrozenColumnsCount > 0)
            {
                // Counts are passed as rows first, then columns.
                xlWorksheet.SheetView.Freeze(worksheet.ViewState.FrozenRowsCount, worksheet.ViewState.FrozenColumnsCount);
            }
        }

        private static void WriteCell(CellSelection cell, IXLCell xlCell)
        {
            ICellValue value = cell.GetValue().Value;
            switch (value)
            {
                // Numbers stay numeric, so the number format copied below still applies to them.
                case NumberCellValue number:
                    xlCell.Value = number.Value;
                    break;
                case BooleanCellValue boolean:
                    xlCell.Value = boolean.Value;
                    break;
                default:
                    // Any other kind of value is written as its raw text; an empty raw value
                    // leaves the cell blank instead of writing an empty string.
                    if (value.RawValue.Length > 0)
                    {
                        xlCell.Value = value.RawValue;
                    }
                    break;
            }

            CellValueFormat format = cell.GetFormat().Value;
            // The general format is left out so the cell keeps ClosedXML's default.
            if (format != CellValueFormat.GeneralFormat)
            {
                xlCell.Style.NumberFormat.Format = format.FormatString;
            }
            // Bold and wrapping are only switched on, never off, which leaves ClosedXML's defaults
            // in place otherwise.
            if (cell.GetIsBold().Value)
            {
                xlCell.Style.Font.Bold = true;
            }
            if (cell.GetIsWrapped().Value)
            {
                xlCell.Style.Alignment.WrapText = true;
            }
        }
    }
}
