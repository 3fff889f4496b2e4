/*
 * Represents one calendar month as a year and month pair, compares instances by those two values,
 * and turns the month into a date frame that runs from its first to its last day.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.Month
{
	public class CalendarMonthDto : System.IEquatable<CalendarMonthDto>
	{
		public CalendarMonthDto()
		{}

		public CalendarMonthDto(Eq3Year year, YearMonth yearMonth)
		{
			this.Year = year;
			this.YearMonth = yearMonth;
		}

		/// <summary>
		/// Takes only the year and month of the date and drops the day, so any two dates within the
		/// same month give equal instances.
		/// </summary>
		public CalendarMonthDto(Date date)
			: this(Eq3YearUtils.ToYear(date.Year), (YearMonth) date.Month)
		{}

		public Eq3Year Year { get; set; }

		public YearMonth YearMonth { get; set; }

		public IDateFrame ToDateFrame()
		{
			int year = this.Year.Value;
			var firstDateOfMonth = new Date(year, (int)this.YearMonth, 1);
			// The last date comes from stepping back one day from the first of the following month
			// via ReduceDay, so months of any length end correctly; for a 29-day February the next
			// month starts on 1 March, giving 29 February.
			var lastDateOfMonth = ItensoDateUtils.ReduceDay(ItensoDateUtils.ToItensoDate(firstDateOfMonth.DateTime.AddMonths(1)));
	
			return new DateFrame(firstDateOfMonth, lastDateOfMonth);
		}

		public override bool Equals(object other)
		{
			var otherCalendarMonth = other as CalendarMonthDto;
			if (otherCalendarMonth != null)
			{
				return this.Equals(otherCalendarMonth);
			}

			return base.Equals(other);
		}

		public bool Equals(CalendarMonthDto other)
		{
			if (other == this)
			{
				return true;
			}

			if (other == null)
			{
				return false;
			}

			return this.Year == other.Year && this.YearMonth == other.YearMonth;
		}

		public override int GetHashCode()
		{
			return 13 + (this.Year.GetHashCode() * 11) + (this.YearMonth.GetHashCode() * 11);
		}
	}
}
