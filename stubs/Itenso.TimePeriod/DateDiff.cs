// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: the calendar difference between two moments.
using System;

namespace Itenso.TimePeriod
{
	public class DateDiff
	{
		private readonly DateTime date1;
		private readonly DateTime date2;

		public DateDiff(DateTime date1, DateTime date2)
		{
			this.date1 = date1;
			this.date2 = date2;
		}

		/// <summary>
		/// Whole years from date1 to date2, negative when date2 lies before date1
		/// (1994-02-09 to 2016-01-01 gives 21).
		/// </summary>
		public int Years
		{
			get
			{
				DateTime from = date1 <= date2 ? date1 : date2;
				DateTime to = date1 <= date2 ? date2 : date1;
				int years = to.Year - from.Year;
				if (from.AddYears(years) > to)
				{
					years--;
				}
				return date1 <= date2 ? years : -years;
			}
		}

		public int ElapsedYears => Years;
	}
}
