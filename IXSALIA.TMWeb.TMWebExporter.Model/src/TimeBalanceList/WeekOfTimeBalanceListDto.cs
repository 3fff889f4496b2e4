/*
 * One week of a time balance list month: its days, which may be null, and a total time.
 */
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList
{
    public class WeekOfTimeBalanceListDto
    {
        public WeekOfTimeBalanceListDto()
        {
        }

        public IEnumerable<DayOfTimeBalanceListDto>? Days { get; set; }

        public TimeSpan TotalTime { get; set; }
    }
}
