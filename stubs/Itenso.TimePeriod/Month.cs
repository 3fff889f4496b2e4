// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: a calendar month.
using System;

namespace Itenso.TimePeriod
{
	/// <summary>
	/// Starts at midnight of its first day and ends one tick before the next month starts, so
	/// Start and End fall on the month's first and last day.
	/// </summary>
	public class Month
	{
		/// <summary>
		/// The current month.
		/// </summary>
		public Month()
			: this(DateTime.Now)
		{
		}

		public Month(DateTime moment)
			: this(moment.Year, (YearMonth)moment.Month)
		{
		}

		public Month(int year, YearMonth yearMonth)
		{
			FirstDayStart = new DateTime(year, (int)yearMonth, 1);
		}

		public int Year => FirstDayStart.Year;

		public YearMonth YearMonth => (YearMonth)FirstDayStart.Month;

		public DateTime FirstDayStart { get; }

		public DateTime Start => FirstDayStart;

		public DateTime End => FirstDayStart.AddMonths(1).AddTicks(-1);

		public Month GetPreviousMonth() => new Month(FirstDayStart.AddMonths(-1));

		public Month GetNextMonth() => new Month(FirstDayStart.AddMonths(1));
	}
}
