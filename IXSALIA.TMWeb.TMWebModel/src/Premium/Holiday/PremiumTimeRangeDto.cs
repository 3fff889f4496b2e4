using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Holiday
{
    /// <summary>
    /// A daily range of times of day (e.g. 12:00 to 24:00). A To not after From runs over midnight into the next day.
    /// </summary>
    public class PremiumTimeRangeDto
    {
        public TimeSpan From { get; set; }

        public TimeSpan To { get; set; }

        /// <summary>
        /// Gets the parts of the given time frame that lie within this range on any day.
        /// Example: the range 22:00 to 06:00 and the frame 1 Jan 20:00 to 2 Jan 08:00 give 1 Jan 22:00 to 2 Jan 06:00.
        /// </summary>
        public ITimeFrameEnumeration GetPremiumTimeFramesRelevantForTimeFrame(ITimeFrame timeFrame)
        {
            CheckUtils.EnsureNotNull(timeFrame);

            var rangesOnDays = new List<ITimeFrame>();
            // A range running over midnight can reach into the frame from the day before its start.
            for (DateTime day = timeFrame.Start.Date.AddDays(-1); day <= timeFrame.End.Date; day = day.AddDays(1))
            {
                DateTime end = To > From ? day + To : day.AddDays(1) + To;
                rangesOnDays.Add(new TimeFrame(day + From, end));
            }

            return rangesOnDays.ToTimeFrameEnumeration().GetIntersections(timeFrame);
        }
    }
}
