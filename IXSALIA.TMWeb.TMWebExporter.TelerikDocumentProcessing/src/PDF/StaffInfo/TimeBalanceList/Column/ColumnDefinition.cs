/*
 * Holds one column's settings as plain mutable properties, with no validation or derived values.
 */
using System;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList.Column
{
    public class ColumnDefinition
    {
        public ColumnDefinition()
        {
        }

        /// <summary>
        /// Sets only Type; SubKey stays null, and Index and PreferredWidth stay zero until
        /// assigned.
        /// </summary>
        public ColumnDefinition(ColumnType type)
        {
            this.Type = type;
        }

        public ColumnType Type { get; set; }

        public long? SubKey { get; set;  }

        public int Index { get; set; }

        public Double PreferredWidth { get; set; }
    }
}
