/*
 * Creates one new row in a table and one cell per column definition, and keeps a dictionary from
 * each definition object to its cell. Cells are appended in ascending definition Index, so cell
 * positions follow the column order from ColumnDefinitionManager, and each cell takes its
 * definition's PreferredWidth. The lookups differ in strictness. The definition indexer and the
 * type indexer throw, TryGetValue matches type and subKey and returns false on no match or an
 * ambiguous match, and GetColumnDefinition simply takes the first definition of a type.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList.Column
{
    public class TableCellsOfColumnDefinitions
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<TableCellsOfColumnDefinitions>();

        private readonly IDictionary<ColumnDefinition, TableCell> dictionary;

        /// <summary>
        /// Constructing an instance appends a row to the table as a side effect, so each instance
        /// adds exactly one more row.
        /// </summary>
        public TableCellsOfColumnDefinitions(Table table, IEnumerable<ColumnDefinition> columnDefinitions)
        {
            CheckUtils.EnsureNotNull(table, columnDefinitions);

            this.Row = table.Rows.AddTableRow();

            this.dictionary = GenerateDictionary(this.Row, columnDefinitions);
        }

        public TableRow Row { get; private set; }

        /// <summary>
        /// This uses the Dictionary indexer, which throws KeyNotFoundException for a definition
        /// that was not passed to the constructor.
        /// </summary>
        public TableCell this[ColumnDefinition columnDefinition] => dictionary[columnDefinition];

        /// <summary>
        /// Ignores SubKey and requires exactly one definition of the type; zero or several both
        /// throw KeyNotFoundException. For example, two DailyShiftScheduleInfo columns with
        /// different SubKeys make this throw, so use TryGetValue with a subKey for them.
        /// </summary>
        public TableCell this[ColumnType columnType]
        {
            get
            {
                IEnumerable<ColumnDefinition> columnDefinitions = dictionary.Keys.Where(columnDefinition => columnDefinition.Type == columnType).ToList();
                if (columnDefinitions.Empty())
                {
                    throw new KeyNotFoundException($"no table cell found for key {columnType}");
                }

                if (columnDefinitions.Count() > 1)
                {
                    throw new KeyNotFoundException($"several table cells found for key {columnType}");
                }

                return this[columnDefinitions.First()];
            }
        }

        /// <summary>
        /// Both type and SubKey must match. The default null subKey matches only definitions whose
        /// SubKey is null. Several matches log a warning and return false instead of throwing.
        /// </summary>
        public bool TryGetValue(ColumnType columnType, out TableCell tableCell, long? subKey = null)
        {
            IEnumerable<ColumnDefinition> columnDefinitions = dictionary.Keys.Where(columnDefinition => columnDefinition.Type == columnType && columnDefinition.SubKey == subKey).ToList();
            if (columnDefinitions.Empty())
            {
                tableCell = null;
                return false;
            }

            if (columnDefinitions.Count() > 1)
            {
                logger.Warn($"several table cells found for key {columnType}, but one table cell was expected");
                tableCell = null;
                return false;
            }

            tableCell = this[columnDefinitions.First()];
            return true;
        }

        public bool TryGetColumnDefinition(ColumnType columnType, out ColumnDefinition columnDefinition)
        {
            // SingleOrDefault throws InvalidOperationException when more than one definition has
            // this type, and returns null, giving false, when none has it.
            columnDefinition = dictionary.Keys.SingleOrDefault(c => c.Type == columnType);

            return columnDefinition != null;
        }

        public IEnumerable<ColumnDefinition> GetColumnDefinitions()
        {
            return dictionary.Keys.ToList();
        }

        public ColumnDefinition GetColumnDefinition(ColumnType columnType)
        {
            // Returns the first definition of the type with no uniqueness check, or null if there
            // is none.
            return dictionary.Keys.FirstOrDefault(columnDefinition => columnDefinition.Type == columnType);
        }

        public IEnumerable<TableCell> GetTableCells()
        {
            return dictionary.Values.ToList();
        }

        private static IDictionary<ColumnDefinition, TableCell> GenerateDictionary(TableRow row, IEnumerable<ColumnDefinition> columnDefinitions)
        {
            CheckUtils.EnsureNotNull(row, columnDefinitions);

            IDictionary<ColumnDefinition, TableCell> dictionary = new Dictionary<ColumnDefinition, TableCell>();

            // Sorting by Index makes cells appear in column order even if the definitions arrive
            // unordered.
            foreach (ColumnDefinition columnDefinition in columnDefinitions.OrderBy(columnDefinition => columnDefinition.Index))
            {
                TableCell tableCell = row.Cells.AddTableCell();
                tableCell.PreferredWidth = columnDefinition.PreferredWidth;
                dictionary[columnDefinition] = tableCell;
            }

            return dictionary;
        }
    }
}
