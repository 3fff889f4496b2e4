/*
 * Small ITimeFrame helpers: a frame for a whole calendar year, the calendar days a frame covers,
 * and wrapping a DateTime as a TimeRange.
 */
using System;
using System.Collections.Generic;
using Itenso.TimePeriod;
namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval {
	public static class ITimeFrameUtils {
		public static ITimeFrame GetYearAsInterval(int year) {
			// Runs from 1 January of year to 1 January of the following year.
			var start = new DateTime(year, 1, 1);
			return new TimeFrame(start, start.AddYears(1), IntervalEdge.Open);
		}

		public static IEnumerable<Date> GetDates(this ITimeFrame timeFrame) {
			return ItensoDateUtils.GetItensoDatesBetweenDateTimes(timeFrame.Start, timeFrame.End);
		}

		public static ITimeRange ToTimeRange(this DateTime dateTime) {
			return new TimeRange(dateTime, false);
		}
	}
}
