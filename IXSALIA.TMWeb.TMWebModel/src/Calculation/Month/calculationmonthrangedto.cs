/*
 * Describes an inclusive range of calculation months that share one month type, ordered so that
 * From never starts after To. It lists the contained months, checks the range against a maximal
 * width, and derives the part of the start year that lies before From. Enumerating rebuilds the
 * month list on each pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebException.Common;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.Month
{
	public class CalculationMonthRangeDto
		: IEnumerable<CalculationMonthDto>
	{
		public CalculationMonthRangeDto(int fromYear, YearMonth fromMonth, int toYear, YearMonth toMonth, MonthType type)
		{
			this.Type = type;
			this.From = new CalculationMonthDto(fromYear, fromMonth, type);
			this.To = new CalculationMonthDto(toYear, toMonth, type);

			// Swapping here lets callers pass the bounds in either order, and GetCalculationMonths
			// relies on From not being later than To.
			this.ReorderFromAndToMonth();
		}

		public CalculationMonthRangeDto(int fromYear, YearMonth fromMonth, MonthType type)
			: this(fromYear, fromMonth, fromYear, fromMonth, type)
		{
		}

		public MonthType Type { get; private set; }

		public CalculationMonthDto From { get; private set; }
		public CalculationMonthDto To { get; private set; }

		public IDateFrame GetMaximalDateRange()
		{
			// Starts one month before From and ends one month after To, taken from the maximal
			// range of each bound.
			return new DateFrame(this.From.GetMaximalDateRange().FirstDate, this.To.GetMaximalDateRange().LastDate);
		}

		public IList<CalculationMonthDto> GetCalculationMonths()
		{
			IList<CalculationMonthDto> calculationMonths = new List<CalculationMonthDto>();

			var beginning = new DateTime(this.From.Year, (int) this.From.YearMonth, 1);
			var end = new DateTime(this.To.Year, (int) this.To.YearMonth, 1);

			// Both bounds are included; November to February of the next year yields four months,
			// each with the type of the range.
			while (beginning <= end)
			{
				calculationMonths.Add(new CalculationMonthDto((beginning).Year, (YearMonth) (beginning).Month, this.Type));
				beginning = beginning.AddMonths(1);
			}

			return calculationMonths;
		}

		/// <summary>
		/// Gets the amount of contained calculation months.
		/// </summary>
		public int GetAmountOfCalculationMonths()
		{
			return this.GetCalculationMonths().Count;
		}

		/// <summary>
		/// Gets the other calculation months left and above to the from month in <see cref="From"/>.
		/// </summary>
		public CalculationMonthRangeDto GetRemainingCalculationMonthsOfStartYear()
		{
			if (this.From == null)
			{
				throw new InvalidOperationException("this.From must be set");
			}

			// January has no earlier month in the same year, so there is no remaining range.
			if (this.From.YearMonth == YearMonth.January)
			{
				return null;
			}

			var firstMonth = YearMonth.January;
			var lastMonth = (YearMonth)((int)this.From.YearMonth - 1);

			// A range starting in April gives January to March of the same year.
			return new CalculationMonthRangeDto(this.From.Year, firstMonth, this.From.Year, lastMonth, this.Type);
		}

		public void Check(int maximalAmountOfMonths)
		{
			// The month list is built only to be counted; a range exactly as wide as the maximum
			// passes.
			if (this.GetCalculationMonths().Count() > maximalAmountOfMonths)
			{
				throw new MonthRangeIsTooWideException();
			}
		}

		private void ReorderFromAndToMonth()
		{
			if (this.From.Month.Start > this.To.Month.Start)
			{
				var tempFrom = this.From;
				this.From = this.To;
				this.To = tempFrom;
			}
		}

		public override string ToString()
		{
			// Months are printed as numbers after the year, so March to May of year Y reads Y.3 -
			// Y.5, followed by the type.
			return string.Format("{0}.{1} - {2}.{3} ({4})", this.From.Year, (int) this.From.YearMonth, this.To.Year, (int) this.To.YearMonth, this.Type);
		}

		public IEnumerator<CalculationMonthDto> GetEnumerator()
		{
			foreach (var calculationMonth in this.GetCalculationMonths())
			{
				yield return calculationMonth;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			foreach (var calculationMonth in this.GetCalculationMonths())
			{
				yield return calculationMonth;
			}
		}
	}
}
