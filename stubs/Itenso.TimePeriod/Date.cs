// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: a calendar day without time of day.
using System;

namespace Itenso.TimePeriod
{
	public struct Date : IComparable<Date>, IEquatable<Date>
	{
		private readonly DateTime date;

		/// <summary>
		/// Keeps only the date part of the given moment.
		/// </summary>
		public Date(DateTime date)
		{
			this.date = date.Date;
		}

		public Date(int year, int month = 1, int day = 1)
		{
			date = new DateTime(year, month, day);
		}

		public int Year => date.Year;

		public int Month => date.Month;

		public int Day => date.Day;

		public DateTime DateTime => date;

		public DateTime ToDateTime(Time time)
		{
			return date.Add(time.Duration);
		}

		public int CompareTo(Date other) => date.CompareTo(other.date);

		public bool Equals(Date other) => date == other.date;

		public override bool Equals(object obj) => obj is Date other && Equals(other);

		public override int GetHashCode() => date.GetHashCode();

		public override string ToString() => date.ToShortDateString();

		public static Date operator -(Date date, TimeSpan duration) => new Date(date.date - duration);

		public static Date operator +(Date date, TimeSpan duration) => new Date(date.date + duration);

		public static bool operator <(Date date1, Date date2) => date1.date < date2.date;

		public static bool operator <=(Date date1, Date date2) => date1.date <= date2.date;

		public static bool operator ==(Date date1, Date date2) => date1.date == date2.date;

		public static bool operator !=(Date date1, Date date2) => date1.date != date2.date;

		public static bool operator >(Date date1, Date date2) => date1.date > date2.date;

		public static bool operator >=(Date date1, Date date2) => date1.date >= date2.date;
	}
}
