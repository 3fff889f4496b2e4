/*
 * Wraps an Itenso month together with a month type and provides date frames for the calendar month
 * and for a wider range around it. Year and YearMonth read from the wrapped month and replace it
 * when assigned. Equality and hashing use year, month and type, and the static Min and Max pick
 * the earlier or the later of two instances.
 */
using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.Month
{
	public class CalculationMonthDto : IEquatable<CalculationMonthDto>
	{
		public CalculationMonthDto()
		{
			this.Month = new Itenso.TimePeriod.Month();
		}

		public CalculationMonthDto(int year, YearMonth yearMonth, MonthType type)
		{
			this.Month = new Itenso.TimePeriod.Month (year, yearMonth);
			this.Type = type;
		}

		public CalculationMonthDto(Itenso.TimePeriod.Month month, MonthType type)
			: this(month.Year, month.YearMonth, type)
		{}

		internal Itenso.TimePeriod.Month Month { get; private set; }

		public MonthType Type { get; set; }

		public int Year
		{
			get { return this.Month.Year; }
			// Builds a new month instead of changing the current one; the month part is kept.
			set { this.Month = new Itenso.TimePeriod.Month(value, this.Month.YearMonth); }
		}

		public YearMonth YearMonth
		{
			get { return this.Month.YearMonth; }
			set { this.Month = new Itenso.TimePeriod.Month(this.Month.Year, value); }
		}

		public IDateFrame GetMaximalDateRange()
		{
			var month = new DateTime(this.Year, (int)this.YearMonth, 1);

			// Spans the previous, the current and the next month; for March it runs from 1
			// February to 30 April.
			return new DateFrame(new Date(month.AddMonths(-1)), new Date(month.AddMonths(2).AddDays(-1)));
		}

		public IDateFrame ToDateFrameForCalendarMonth()
		{
			var dateTime = new DateTime(this.Year, (int)this.YearMonth, 1);

			// The end is the day before the first of the following month.
			return new DateFrame(new Date(dateTime), new Date(dateTime.AddMonths(1).AddDays(-1)));
		}

		public CalculationMonthRangeDto ToCalculationMonthRange()
		{
			return new CalculationMonthRangeDto(this.Year, this.YearMonth, this.Type);
		}

		public bool Equals(CalculationMonthDto other)
		{
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			if (other == null)
			{
				return false;
			}

			return Year == other.Year && this.YearMonth == other.YearMonth && this.Type == other.Type;
		}

		public override bool Equals(object obj)
		{
			var other = obj as CalculationMonthDto;

			// Any object that is not a CalculationMonthDto, including null, is unequal.
			if (other == null)
			{
				return false;
			}

			return this.Equals(other);
		}

		public override int GetHashCode()
		{
			return 13 + (this.Year.GetHashCode() * 11) + (this.YearMonth.GetHashCode() * 11) + (this.Type.GetHashCode() * 11);
		}

		/// <summary>
		/// Compares by the start of the first day. A null argument yields the other one, two nulls
		/// throw InvalidOperationException, and on equal starts the second argument is returned.
		/// </summary>
		public static CalculationMonthDto Min(CalculationMonthDto first, CalculationMonthDto second)
		{
			if (first == null && second != null)
			{
				return second;
			}

			if (first != null && second == null)
			{
				return first;
			}

			if (first == null && second == null)
			{
				throw new InvalidOperationException();
			}

			if (first.Month.FirstDayStart < second.Month.FirstDayStart)
			{
				return first;
			}

			return second;
		}

		/// <summary>
		/// Works like Min, and on equal starts the second argument is returned here as well.
		/// </summary>
		public static CalculationMonthDto Max(CalculationMonthDto first, CalculationMonthDto second)
		{
			if (first == null && second != null)
			{
				return second;
			}

			if (first != null && second == null)
			{
				return first;
			}

			if (first == null && second == null)
			{
				throw new InvalidOperationException();
			}

			if (first.Month.FirstDayStart > second.Month.FirstDayStart)
			{
				return first;
			}

			return second;
		}
	}
}
