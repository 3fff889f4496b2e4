/*
 * Result of adjusting a booked working time: the adjusted time frame, whose Duration feeds a
 * pair's RawDuration, plus a correction span.
 */
using System;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList
{
    public class AdjustedBookedWorkingTimeOverviewDto
    {
        public ITimeFrame WorkingTimeAfterAdjustments { get; set; }

        public TimeSpan Correction { get; set; }
    }
}
