// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: a time of day, held as the duration since midnight (24:00 included).
using System;

namespace Itenso.TimePeriod
{
	public struct Time : IComparable<Time>, IEquatable<Time>
	{
		private static readonly TimeSpan fullDay = TimeSpan.FromDays(1);
		private readonly TimeSpan duration;

		public Time(int hour = 0, int minute = 0, int second = 0, int millisecond = 0)
		{
			duration = new TimeSpan(0, hour, minute, second, millisecond);
		}

		/// <summary>
		/// Takes the hour, minute, second and millisecond parts, so whole days are dropped.
		/// </summary>
		public Time(TimeSpan duration)
			: this(duration.Hours, duration.Minutes, duration.Seconds, duration.Milliseconds)
		{
		}

		public int Hour => duration.Hours;

		public int Minute => duration.Minutes;

		public int Second => duration.Seconds;

		public int Millisecond => duration.Milliseconds;

		public TimeSpan Duration => duration;

		public long Ticks => duration.Ticks;

		public double TotalHours => duration.TotalHours;

		public bool IsFullDayOrZero => duration == TimeSpan.Zero || duration == fullDay;

		public DateTime ToDateTime(Date date)
		{
			return date.DateTime.Add(duration);
		}

		/// <summary>
		/// The time on the day of the given moment; its time of day is dropped.
		/// </summary>
		public DateTime ToDateTime(DateTime dateTime)
		{
			return dateTime.Date.Add(duration);
		}

		public int CompareTo(Time other) => duration.CompareTo(other.duration);

		public bool Equals(Time other) => duration == other.duration;

		public override bool Equals(object obj) => obj is Time other && Equals(other);

		public override int GetHashCode() => duration.GetHashCode();

		public override string ToString()
		{
			return $"{(int)duration.TotalHours:00}:{Minute:00}:{Second:00}.{Millisecond:000}";
		}

		public static TimeSpan operator -(Time time1, Time time2) => time1.duration - time2.duration;

		public static bool operator <(Time time1, Time time2) => time1.duration < time2.duration;

		public static bool operator <=(Time time1, Time time2) => time1.duration <= time2.duration;

		public static bool operator ==(Time time1, Time time2) => time1.duration == time2.duration;

		public static bool operator !=(Time time1, Time time2) => time1.duration != time2.duration;

		public static bool operator >(Time time1, Time time2) => time1.duration > time2.duration;

		public static bool operator >=(Time time1, Time time2) => time1.duration >= time2.duration;
	}
}
