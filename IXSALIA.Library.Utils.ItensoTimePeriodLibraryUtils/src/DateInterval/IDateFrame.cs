/*
 * Contract for an inclusive range of calendar days that is enumerable day by day and can be
 * compared with moments, Dates, time frames and other date frames. The converter attribute lets
 * members typed as this interface deserialize into a DateFrame.
 */
using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Json;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using Newtonsoft.Json;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval
{
    using Date = Itenso.TimePeriod.Date;


    [JsonConverter(typeof(DateFrameJsonConverter))]
    public interface IDateFrame : IEnumerable<Date>
    {
        Date FirstDate { get; }

        Date LastDate { get; }

        int DateCount { get; }

        bool IsSamePeriod(IDateFrame dateFrame);

        IEnumerable<Date> GetSortedDays(bool ascending = true);

        bool HasInside(DateTime dateTime);
        bool HasInside(Date date);
        bool HasInside(ITimeFrame timeFrame);
        bool HasInside(IDateFrame dateFrame);

        bool OverlapsWith(IDateFrame dateFrame);
        /// <summary>
        /// DateFrame returns null here when the frames share no day.
        /// </summary>
        IDateFrame GetIntersection(IDateFrame dateFrame);
        bool IntersectsWith(IDateFrame dateFrame);

        ITimeFrame ToTimeFrame();

        IDateFrame GetRange(Date startDate, int count);
    }
}
