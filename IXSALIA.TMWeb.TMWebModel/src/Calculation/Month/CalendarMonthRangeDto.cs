/*
 * Describes an inclusive range of calendar months from From to To, lists the months in it, and
 * converts it into a date frame or a frame of the years it touches. Each enumeration builds a
 * fresh list from GetMonths, so changes to From or To take effect on the next pass.
 */
using System.Collections;
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.Month
{
	public class CalendarMonthRangeDto : IEnumerable<CalendarMonthDto>
	{
		/// <summary>
		/// A single-month range, where From and To are the same instance.
		/// </summary>
		public CalendarMonthRangeDto(CalendarMonthDto calendarMonth)
			: this(calendarMonth, calendarMonth)
		{ }

		public CalendarMonthRangeDto(
			CalendarMonthDto from,
			CalendarMonthDto to)
		{
			CheckUtils.EnsureNotNull(from, to);

			this.From = from;
			this.To = to;
		}

		public CalendarMonthDto From { get; set; }

		public CalendarMonthDto To { get; set; }

		public Date FirstDate
		{
			get
			{
				CalendarMonthDto calendarMonth = this.From;

				return new Date(calendarMonth.Year.Value, (int) calendarMonth.YearMonth, 1);
			}
		}

		public IEnumerable<CalendarMonthDto> GetMonths()
		{
			IList<CalendarMonthDto> months = new List<CalendarMonthDto>();

			var from = new System.DateTime(this.From.Year.Value, (int) this.From.YearMonth, 1);
			var to = new System.DateTime(this.To.Year.Value, (int) this.To.YearMonth, 1);

			// Steps one month at a time from the first of From to the first of To, both included.
			// Nothing reorders the bounds, so a To earlier than From yields an empty list.
			// November to February of the next year gives four months.
			for (; from <= to; from = from.AddMonths(1))
			{
				var month = new CalendarMonthDto
				{
					Year = Eq3YearUtils.ToYear(from.Year),
					YearMonth = (YearMonth)from.Month
				};

				months.Add(month);
			}

			return months;
		}

		public IDateFrame ToDateFrame()
		{
			return new DateFrame(this.From.ToDateFrame().FirstDate, this.To.ToDateFrame().LastDate);
		}

        public IYearFrame GetReferencedYears()
        {
            return new YearFrame(this.From.Year, this.To.Year);
        }

		public IEnumerator<CalendarMonthDto> GetEnumerator()
		{
			foreach (CalendarMonthDto calendarMonth in this.GetMonths())
			{
				yield return calendarMonth;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			foreach (CalendarMonthDto calendarMonth in this.GetMonths())
			{
				yield return calendarMonth;
			}
		}
	}
}
