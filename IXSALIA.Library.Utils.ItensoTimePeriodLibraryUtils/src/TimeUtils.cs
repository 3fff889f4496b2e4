/*
 * Conversions between Itenso Time and TimeSpan or tick counts. A span of exactly 24 hours maps to
 * Time(24, 0, 0, 0).
 */
using System;
using IXSALIA.Library.Utils.Common;
using Itenso.TimePeriod;
namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils
{
	public static class TimeUtils{
		private static readonly TimeSpan fullDay = TimeSpan.FromHours(24);
		/// <summary>
		/// True when start is later than end, as in 22:00 to 06:00.
		/// </summary>
		public static bool IsGoingBeyondMidnight(Time start, Time end) {
			return start > end;
		}
		public static TimeSpan ToTimeSpan(this Time time) {
			return TimeSpan.FromTicks(time.Ticks);
		}

		public static Time ToTime(this long ticks) {
			var timeSpan = ticks.ToTimeSpan();
			if (timeSpan == new TimeSpan(24, 0, 0)) {
				return new Time(24, 0, 0, 0);
			}
			return new Time(timeSpan);
		}
		public static Time ToTime(this TimeSpan timeSpan) {
			if (timeSpan < TimeSpan.Zero || timeSpan > fullDay) {
				throw new ArgumentException($"the {timeSpan} is out of range to generate a representation as valid time");
			}
			if (timeSpan == fullDay) {
				return new Time(24, 0, 0, 0);
			}
			// Drops anything below a second: 08:30:15.750 becomes 08:30:15.
			return new Time(timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
		}
	}
}
