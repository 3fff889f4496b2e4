/*
 * Helpers for Itenso Date values: conversion from DateTime and DateTimeOffset, day arithmetic that
 * stops at the ends of the DateTime range, week numbers, and turning runs of consecutive days into
 * time ranges. GenerateTimeRangesFromDates groups the dates into runs and hands each run to
 * GetTimeRangeFromDates. That method spans from the first day's start to the last second of the
 * last day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils {
	public static class ItensoDateUtils {

		/// <summary>
		/// Today's date, taken from the local clock.
		/// </summary>
		public static Date Now {
			get { return DateTime.Now.ToItensoDate(); }
		}

		/// <summary>
		/// Compares the two dates by ticks and builds a new Date from the larger one.
		/// </summary>
		public static Date Max(this Date first, Date second) {
			return new Date(new DateTime(Math.Max(first.DateTime.Ticks, second.DateTime.Ticks)));
		}
		public static Date Min(this Date first, Date second) {
			return new Date(new DateTime(Math.Min(first.DateTime.Ticks, second.DateTime.Ticks)));
		}

		/// <summary>
		/// Expects dates in ascending order: a run continues only while the next date is exactly
		/// one calendar day later. Example: days 1, 2, 3 and 5 give the ranges 1 to 3 and 5 to 5. A
		/// repeated date ends the run, and an empty input gives an empty list.
		/// </summary>
		public static IEnumerable<ITimeRange> GenerateTimeRangesFromDates(IEnumerable<Date> dates) {
			var datesList = dates.ToList();
			IList<ITimeRange> timeRanges = new List<ITimeRange>();

			Date? rangeStart = null;
			Date? rangeEnd = null;
			for (int i = 0; i < datesList.Count; i++) {
				var currDate = datesList[i];
				if (!rangeStart.HasValue) {
					rangeStart = currDate;
				}
				if (i + 1 < datesList.Count) {
					var nextDate = datesList[i + 1];
					var start = currDate.DateTime.Date;
					var end = nextDate.DateTime.Date;
					if (end == start.AddDays(1)) {
						rangeEnd = nextDate;
						continue;
					} else {
						// With no rangeEnd the run held only rangeStart, so it becomes a one-day
						// range.
						if (rangeEnd.HasValue) {
							timeRanges.Add(GetTimeRangeFromDates(rangeStart.Value, rangeEnd.Value));
						} else {
							timeRanges.Add(GetTimeRangeFromDates(rangeStart.Value, rangeStart.Value));
						}
						rangeStart = null;
						rangeEnd = null;
						continue;
					}
				}
				// Reached only for the last element, which closes whatever run is still open.
				if (rangeEnd.HasValue) {
					timeRanges.Add(GetTimeRangeFromDates(rangeStart.Value, rangeEnd.Value));
				} else {
					timeRanges.Add(GetTimeRangeFromDates(rangeStart.Value, rangeStart.Value));
				}
				rangeStart = null;
				rangeEnd = null;
			}
			return timeRanges;
		}
		/// <summary>
		/// Ends one second before the day after to. Example: from day 3 to day 5 gives day 3 at
		/// 00:00:00 to day 5 at 23:59:59.
		/// </summary>
		public static ITimeRange GetTimeRangeFromDates(Date from, Date to) {
			var start = from.DateTime;
			var end = to.DateTime;
			end = end.AddDays(1);
			return new TimeRange(
				start,
				end.AddSeconds(-1),
				false
			);
		}

		// Add/Reduce
		public static Date AddDays(this Date date, int amount = 1) {
			// On the last day DateTime allows, the date is returned unchanged instead of being
			// added to.
			if (date.DateTime.Date == DateTime.MaxValue.Date) {
				return date;
			}
			return date + TimeSpan.FromDays(amount);
		}
		public static Date AddDay(this Date date) {
			return AddDays(date, 1);
		}
		public static Date ReduceDay(this Date date, int amount = 1) {
			// On the first day DateTime allows, the date is returned unchanged.
			if (date.DateTime.Date == DateTime.MinValue.Date) {
				return date;
			}
			return date - TimeSpan.FromDays(amount);
		}
		public static Date ReduceDay(this Date date) {
			return ReduceDay(date, 1);
		}

		// To
		public static ITimeFrame ToTimeFrame(this Date date) {
			return new TimeFrame(date);
		}

        /// <summary>
        /// Converting Date to DateFrame with date as both, first and last date of DateFrame.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static IDateFrame ToDateFrame(this Date date) {
			return new DateFrame(date);
		}

		public static IEnumerable<Date> GetItensoDatesBetweenDateTimes(DateTime start, DateTime end) {
			// Counts whole days from the Date built from start up to end, plus one, so both end
			// days are listed; TimeSpan.Days truncates the partial day. If end is two or more days
			// before start, the count is negative and Enumerable.Range throws.
			return Enumerable.Range(0, 1 + end.Subtract(new Date(start).DateTime).Days)
								.Select(offset => start.AddDays(offset))
								.Select(x => new Date(x));
		}
        
        public static Date GetLastDateWithDayOfWeek(Date date, DayOfWeek dayOfWeek) {
            var dateTime = date.DateTime;
            // Steps back one day at a time. A date already on dayOfWeek is returned as it is; any
            // other date takes at most six steps.
            while(dateTime.DayOfWeek != dayOfWeek) {
                dateTime -= TimeSpan.FromDays(1);
            }
            return new Date(dateTime);
        }

        public static Date ToItensoDate(this DateTime dateTime) {
            return new Date(dateTime);
        }

        public static Date ToItensoDate(this DateTimeOffset dateTimeOffset) {
            // Uses the year, month and day as the offset value shows them, without converting to
            // another time zone.
            return new Date(dateTimeOffset.Year, dateTimeOffset.Month, dateTimeOffset.Day);
        }

        public static int GetWeekOfYear(Date date) {
            return GetWeekOfYear(date.DateTime);
        }

        public static int GetWeekOfYear(DateTime dateTime) {
            // Uses the current culture's calendar, with weeks starting on Monday and week 1 being
            // the first full week. Early January days before that week are counted in the previous
            // year's last week.
            return System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(dateTime,System.Globalization.CalendarWeekRule.FirstFullWeek,DayOfWeek.Monday);
        }
	}
}
