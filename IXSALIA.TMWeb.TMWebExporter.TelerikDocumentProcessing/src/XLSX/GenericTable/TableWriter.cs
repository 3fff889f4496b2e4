using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX.GenericTable
{
    /// <summary>
    /// Writes a table onto a worksheet from the first row on: a bold header row, one row per data
    /// tuple, then an optional bold sum row; the column definitions give the columns in order.
    /// </summary>
    public class TableWriter<T>
    {
        private readonly Worksheet worksheet;
        private readonly IList<ColumnDefinition<T>> columnDefinitions;
        private readonly int headerRowIndex;
        private int nextRowIndex;

        public TableWriter(Worksheet worksheet, IEnumerable<ColumnDefinition<T>> columnDefinitions)
        {
            CheckUtils.EnsureNotNull(worksheet, columnDefinitions);

            this.worksheet = worksheet;
            this.columnDefinitions = columnDefinitions.ToList();
            headerRowIndex = 0;
            nextRowIndex = headerRowIndex;
        }

        public HeaderRowSettings HeaderRowSettings { get; set; } = new HeaderRowSettings();

        public void WriteHeader()
        {
            for (int columnIndex = 0; columnIndex < columnDefinitions.Count; columnIndex++)
            {
                CellSelection cell = worksheet.Cells[headerRowIndex, columnIndex];
                cell.SetValue(columnDefinitions[columnIndex].Header ?? string.Empty);
                cell.SetIsBold(true);
                cell.SetIsWrapped(HeaderRowSettings.IsWrapped);
            }

            if (HeaderRowSettings.Height != null)
            {
                worksheet.Rows[headerRowIndex].SetHeight(new RowHeight(HeaderRowSettings.Height.Value, true));
            }

            nextRowIndex = headerRowIndex + 1;
        }

        public void WriteDataTuple(T dataTuple)
        {
            for (int columnIndex = 0; columnIndex < columnDefinitions.Count; columnIndex++)
            {
                ColumnDefinition<T> columnDefinition = columnDefinitions[columnIndex];
                CellSelection cell = worksheet.Cells[nextRowIndex, columnIndex];
                cell.SetValue(columnDefinition.Selector(dataTuple));
                if (columnDefinition.Format != null)
                {
                    cell.SetFormat(columnDefinition.Format);
                }
            }

            nextRowIndex++;
        }

        /// <summary>
        /// Writes the sum label into the first column of labelColumnType and, under every summable
        /// column, the total of the numbers written in it (empty text cells count as nothing).
        /// </summary>
        public void WriteSumRow(ColumnType labelColumnType)
        {
            int firstDataRowIndex = headerRowIndex + 1;
            bool isLabelWritten = false;
            for (int columnIndex = 0; columnIndex < columnDefinitions.Count; columnIndex++)
            {
                ColumnDefinition<T> columnDefinition = columnDefinitions[columnIndex];
                CellSelection cell = worksheet.Cells[nextRowIndex, columnIndex];

                if (columnDefinition.IsSummable)
                {
                    double sum = 0;
                    for (int rowIndex = firstDataRowIndex; rowIndex < nextRowIndex; rowIndex++)
                    {
                        if (worksheet.Cells[rowIndex, columnIndex].GetValue().Value is NumberCellValue number)
                        {
                            sum += number.Value;
                        }
                    }

                    cell.SetValue(CellValueFactory.Create(sum));
                    if (columnDefinition.Format != null)
                    {
                        cell.SetFormat(columnDefinition.Format);
                    }
                    cell.SetIsBold(true);
                }
                else if (!isLabelWritten && columnDefinition.ColumnType == labelColumnType)
                {
                    cell.SetValue(Properties.Resources.SumLabelForSumRow);
                    cell.SetIsBold(true);
                    isLabelWritten = true;
                }
            }

            nextRowIndex++;
        }

        /// <summary>
        /// Keeps the header row and the first amountOfColumns columns in view while scrolling.
        /// </summary>
        public void UseFrozenPane(int amountOfColumns)
        {
            if (amountOfColumns < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(amountOfColumns));
            }

            worksheet.ViewState.FreezePanes(headerRowIndex + 1, amountOfColumns);
        }

        /// <summary>
        /// Fits every column of the table to its content, at most maxWidthInCharacters characters wide.
        /// </summary>
        public void SetAutoColumnWidth(double maxWidthInCharacters)
        {
            for (int columnIndex = 0; columnIndex < columnDefinitions.Count; columnIndex++)
            {
                WorksheetUtils.AutoAdjustColumnWidth(worksheet, columnIndex, maxWidthInCharacters);
            }
        }
    }
}
