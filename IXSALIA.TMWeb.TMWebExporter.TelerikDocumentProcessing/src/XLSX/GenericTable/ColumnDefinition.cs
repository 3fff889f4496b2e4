using System;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX.GenericTable
{
    /// <summary>
    /// One column of a table written by TableWriter: its header, how a row's cell is made from the
    /// data tuple, the cell format and whether the sum row totals it.
    /// </summary>
    public class ColumnDefinition<T>
    {
        public ColumnType ColumnType { get; set; }

        /// <summary>
        /// Tells apart columns of the same ColumnType, e.g. the id of a custom master data definition.
        /// </summary>
        public long? SubKey { get; set; }

        public Func<T, ICellValue> Selector { get; set; }

        public string Header { get; set; }

        /// <summary>
        /// Null keeps the general format.
        /// </summary>
        public CellValueFormat Format { get; set; }

        public bool IsSummable { get; set; }
    }
}
