/*
 * Models an inclusive range of whole calendar days and answers containment, overlap, intersection
 * and sub-range questions about it. The constructor puts the two dates in order and builds a
 * backing TimeFrame running from midnight of the first day to the midnight after the last. Only
 * the DateTime and ITimeFrame overloads of HasInside and ToTimeFrame use that backing frame; every
 * Date and IDateFrame check compares FirstDate and LastDate directly. Enumeration and
 * GetSortedDays step one day at a time with ItensoDateUtils.AddDays, and JSON goes through
 * DateFrameJsonConverter, which rebuilds the frame from its two dates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Json;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using Itenso.TimePeriod;
using Newtonsoft.Json;
using Date = Itenso.TimePeriod.Date;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval
{
    [JsonConverter(typeof(DateFrameJsonConverter))]
    public class DateFrame : IDateFrame
    {
        /// <summary>
        /// Set only in the constructor, alongside FirstDate and LastDate, whose setters are
        /// private, so the backing frame and the two dates stay consistent.
        /// </summary>
        private readonly TimeFrame timeFrame;

        public DateFrame(Date firstDay, Date lastDay)
        {
            Date firstDate = firstDay;
            Date lastDate = lastDay;
            // Reversed arguments are swapped rather than rejected, so (10 Mar, 3 Mar) gives
            // FirstDate 3 Mar and LastDate 10 Mar.
            if (firstDate > lastDate)
            {
                firstDate = lastDay;
                lastDate = firstDay;
            }

            // The end is the midnight after the last day, passed with IntervalEdge.Open; for a
            // last day of DateTime.MaxValue's date, FixMaxDateForTimeFrame steps back first so
            // AddDays(1) stays in range, and that frame ends at MaxValue's date.
            timeFrame = new TimeFrame(FixMaxDateForTimeFrame(firstDate), FixMaxDateForTimeFrame(lastDate).AddDays(1), IntervalEdge.Open);

            FirstDate = firstDate;
            LastDate = lastDate;
        }

        public DateFrame(Date singleDay)
            : this(singleDay, singleDay)
        {
        }

        [JsonConverter(typeof(ItensoDateJsonConverter))]
        public Date FirstDate { get; private set; }

        [JsonConverter(typeof(ItensoDateJsonConverter))]
        public Date LastDate { get; private set; }

        /// <summary>
        /// Inclusive count: 3 Mar to 10 Mar is 7 days apart plus one, giving 8; a single-day frame
        /// gives 1.
        /// </summary>
        public int DateCount => (LastDate.DateTime - FirstDate.DateTime).Days + 1;

        public bool IsSamePeriod(IDateFrame dateFrame)
        {
            if (dateFrame == null)
                return false;

            return this.FirstDate == dateFrame.FirstDate && this.LastDate == dateFrame.LastDate;
        }

        /// <summary>
        /// Builds the full list eagerly, unlike the lazy GetEnumerator; descending order walks from
        /// LastDate back to FirstDate.
        /// </summary>
        public IEnumerable<Date> GetSortedDays(bool ascending = true)
        {
            var days = new List<Date>();
            if (ascending)
            {
                for (var day = FirstDate; day <= LastDate; day = ItensoDateUtils.AddDays(day, 1))
                {
                    days.Add(day);
                }
            }
            else
            {
                for (var day = LastDate; day >= FirstDate; day = ItensoDateUtils.AddDays(day, -1))
                {
                    days.Add(day);
                }
            }

            return days;
        }

        /// <summary>
        /// Unlike the Date overload, this checks against the midnight-to-midnight backing frame, so
        /// the time of day matters at its boundaries.
        /// </summary>
        public bool HasInside(DateTime dateTime)
        {
            return timeFrame.HasInside(dateTime);
        }

        public bool HasInside(Date date)
        {
            return date >= FirstDate && date <= LastDate;
        }

        public bool HasInside(ITimeFrame timeFrame)
        {
            return this.timeFrame.HasInside(timeFrame);
        }

        /// <summary>
        /// Both bounds are inclusive, so an identical frame is inside; a null argument is
        /// dereferenced, unlike in IsSamePeriod.
        /// </summary>
        public bool HasInside(IDateFrame timeFrame)
        {
            return timeFrame.FirstDate >= FirstDate && timeFrame.LastDate <= LastDate;
        }

        public bool OverlapsWith(IDateFrame dateFrame)
        {
            // Inclusive test: frames sharing just one day overlap, e.g. 1–5 Mar and 5–9 Mar.
            return dateFrame.LastDate >= FirstDate && dateFrame.FirstDate <= LastDate;
        }

        public IDateFrame GetIntersection(IDateFrame dateFrame)
        {
            // Takes the later first date and the earlier last date: 1–5 Mar with 3–9 Mar gives 3–5
            // Mar; with no shared day the result is null.
            if (OverlapsWith(dateFrame))
            {
                Date intersectionFirstDate;
                if (FirstDate <= dateFrame.FirstDate)
                {
                    intersectionFirstDate = dateFrame.FirstDate;
                }
                else
                {
                    intersectionFirstDate = FirstDate;
                }

                Date intersectionLastDate;
                if (LastDate >= dateFrame.LastDate)
                {
                    intersectionLastDate = dateFrame.LastDate;
                }
                else
                {
                    intersectionLastDate = LastDate;
                }

                return new DateFrame(intersectionFirstDate, intersectionLastDate);
            }

            return null;
        }

        public bool IntersectsWith(IDateFrame dateFrame)
        {
            return OverlapsWith(dateFrame);
        }

        public ITimeFrame ToTimeFrame()
        {
            // Wraps the backing frame in a new TimeFrame instead of handing out the field itself.
            return new TimeFrame(timeFrame);
        }

        public IDateFrame GetRange(Date startDate, int count)
        {
            // startDate must lie within FirstDate..LastDate and count must be positive; otherwise
            // an ArgumentException is thrown.
            if (!HasInside(startDate))
            {
                throw new ArgumentException(string.Format("the passed start date {0} is not inside of the date frame",
                    startDate), nameof(startDate));
            }

            if (count <= 0)
            {
                throw new ArgumentException("the count of dates is 0 or negative");
            }

            // The end is clipped to LastDate: in a 1–10 Mar frame, GetRange(8 Mar, 5) computes 12
            // Mar and returns 8–10 Mar.
            Date lastDate = startDate + TimeSpan.FromDays(count - 1);
            lastDate = ItensoDateUtils.Min(lastDate, LastDate);

            return new DateFrame(startDate, lastDate);
        }

        public IEnumerator<Date> GetEnumerator()
        {
            var date = FirstDate;
            while (date <= LastDate)
            {
                yield return date;
                date = ItensoDateUtils.AddDays(date, 1);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return $"{FirstDate} - {LastDate}";
        }

        /// <summary>
        /// Drops the time of day and, for the last representable date only, moves back one day so
        /// the constructor can add a day without overflow.
        /// </summary>
        private static DateTime FixMaxDateForTimeFrame(Date date)
        {
            var finalDate = date.DateTime.Date;

            if (DateTime.MaxValue.Date == date.DateTime.Date)
            {
                finalDate = DateTime.MaxValue.AddDays(-1).Date;
            }

            return finalDate;
        }
    }
}
