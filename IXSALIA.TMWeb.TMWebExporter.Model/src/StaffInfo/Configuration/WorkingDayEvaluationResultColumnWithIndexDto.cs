/*
 * One configured working day result column: its type, an optional sub key and its position index
 * within the configured columns.
 */
using System;

namespace IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration
{
    public class WorkingDayEvaluationResultColumnWithIndexDto
    {
        public WorkingDayEvaluationResultColumnWithIndexDto()
        {
        }

        public WorkingDayEvaluationResultColumnType Type { get; set; }

        public long? SubKey { get; set; }

        public int Index { get; set; }
    }
}
