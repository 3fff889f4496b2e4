using System;

namespace IXSALIA.TMWeb.TMWebModel.StaffDataExport
{
    /// <summary>
    ///     A dto that represents a working day evaluation result column.
    /// </summary>
    public class WorkingDayEvaluationResultColumnDto
    {
        /// <summary>
        ///     Gets or sets the column at. This is the type of the column which means which evaluation has been selected/
        ///     set for this column.
        /// </summary>
        /// <value>
        ///     The type of the column.
        /// </value>
        public WorkingDayEvaluationResultColumnType Type { get; set; }

        /// <summary>
        ///     Gets or sets an optional sub key when the type refers to a dynamic group.
        /// </summary>
        /// <value>
        ///     The sub key.
        /// </value>
        public long? SubKey { get; set; }
    }
}
