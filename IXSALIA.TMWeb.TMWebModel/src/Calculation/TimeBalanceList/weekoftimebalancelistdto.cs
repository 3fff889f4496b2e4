/*
 * Represents one week of a time balance list with its evaluation and its days, and derives whether
 * the week is complete and the worst validity of its relevant days.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Calculation.Week;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList
{
	public class WeekOfTimeBalanceListDto
	{
		public int Year { get; }

		public int WeekOfYear { get; }

		public EvaluatedWeekDto EvaluatedWeek { get; }

		public IEnumerable<DayOfTimeBalanceListDto> Days { get; }

		public WeekOfTimeBalanceListDto(int year, int weekOfYear, EvaluatedWeekDto evaluatedWeek, IEnumerable<DayOfTimeBalanceListDto> days)
		{
			CheckUtils.EnsureNotNull(evaluatedWeek, days);

			this.Year = year;
			this.WeekOfYear = weekOfYear;
			this.EvaluatedWeek = evaluatedWeek;
			this.Days = days.ToList();
		}

		public bool IsCompleteWeek
		{
			// Only a week holding exactly seven day entries counts as complete.
			get { return System.Linq.Enumerable.Count(this.Days) == 7; }
		}

		public WorkingDayValidityType ReasonOfInvalidityBasedOnRelevantWorkingDays
		{
			get
			{
				// Days not flagged relevant are ignored; with no relevant day the week counts as
				// Valid, otherwise the highest numeric validity value among them is returned.
				var evaluatedWorkingDaysWhichAreRelevant = this.Days.Where(x => x.IsRelevant).Select(x => x.EvaluatedWorkingDay);

				if (!evaluatedWorkingDaysWhichAreRelevant.Any())
				{
					return WorkingDayValidityType.Valid;
				}

				int id = int.MinValue;

				foreach (var evaluatedWorkingDay in evaluatedWorkingDaysWhichAreRelevant)
				{
					id = Math.Max(id, (int)evaluatedWorkingDay.Validity);
				}

				return (WorkingDayValidityType)id;
			}
		}
	}
}
