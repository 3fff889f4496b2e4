/*
 * Computes Easter Sunday with integer arithmetic and derives each listed moveable feast from it as
 * a fixed offset in days. The Day of Repentance and Prayer is the one exception: it does not
 * depend on Easter and is found by stepping back day by day from 22 November.
 */
using System;
using Itenso.TimePeriod;
namespace IXSALIA.TMWeb.TMWebUtils {
	/// <summary>
	/// Dates of the moveable feasts in a year of the Gregorian calendar.
	/// </summary>
	public static class HolidayDateUtils {
		/// <summary>
		/// Easter Sunday after the anonymous Gregorian algorithm (Meeus/Jones/Butcher).
		/// </summary>
		public static Date CalculateEasterSunday(int year) {
			int a = year % 19;
			int b = year / 100;
			int c = year % 100;
			int d = b / 4;
			int e = b % 4;
			int f = (b + 8) / 25;
			int g = (b - f + 1) / 3;
			int h = (19 * a + b - d - g + 15) % 30;
			int i = c / 4;
			int k = c % 4;
			int l = (32 + 2 * e + 2 * i - h - k) % 7;
			int m = (a + 11 * h + 22 * l) / 451;
			// E.g. 2024: a=10, h=4, l=5, m=0, so h+l-7m+114=123 gives month 123/31=3 and day
			// 123%31+1=31, i.e. 31 March.
			int month = (h + l - 7 * m + 114) / 31;
			int day = (h + l - 7 * m + 114) % 31 + 1;
			return new Date(year, month, day);
		}

		/// <summary>
		/// The offsets count days from Easter Sunday, e.g. in 2024 Good Friday (-2) falls on 29
		/// March and Whit Monday (+50) on 20 May.
		/// </summary>
		public static Date CalculateRoseMonday(int year) => CalculateRelativeToEasterSunday(year, -48);

		public static Date CalculateShroveTuesday(int year) => CalculateRelativeToEasterSunday(year, -47);

		public static Date CalculateGoodFriday(int year) => CalculateRelativeToEasterSunday(year, -2);

		public static Date CalculateEasterMonday(int year) => CalculateRelativeToEasterSunday(year, 1);

		public static Date CalculateAscensionDay(int year) => CalculateRelativeToEasterSunday(year, 39);

		public static Date CalculateWhitSunday(int year) => CalculateRelativeToEasterSunday(year, 49);

		public static Date CalculateWhitMonday(int year) => CalculateRelativeToEasterSunday(year, 50);

		public static Date CalculateCorpusDomini(int year) => CalculateRelativeToEasterSunday(year, 60);

		/// <summary>
		/// Day of Repentance and Prayer: the last Wednesday before 23 November.
		/// </summary>
		public static Date CalculatePenanceDay(int year) {
			// 22 November counts itself when it is a Wednesday, so the loop takes at most six
			// steps and always ends between 16 and 22 November.
			DateTime day = new DateTime(year, 11, 22);
			while (day.DayOfWeek != DayOfWeek.Wednesday) {
				day = day.AddDays(-1);
			}
			return new Date(day);
		}

		private static Date CalculateRelativeToEasterSunday(int year, int days) {
			return new Date(CalculateEasterSunday(year).DateTime.AddDays(days));
		}
	}
}
