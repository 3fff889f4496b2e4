/*
 * Groups the weeks of a time balance list for one month with the month definition and its
 * evaluation, and derives from them the covered day bounds, the relevant day bounds and the
 * validity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.Week;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList
{
	public class MonthOfTimeBalanceListDto
	{
		public MonthDefinitionDto Definition { get; }

		public EvaluatedMonthDto EvaluatedMonth { get; }

		public IEnumerable<WeekOfTimeBalanceListDto> Weeks { get; }

		public MonthOfTimeBalanceListDto(MonthDefinitionDto definition, EvaluatedMonthDto evaluatedMonth, IEnumerable<WeekOfTimeBalanceListDto> weeks)
		{
			CheckUtils.EnsureNotNull(definition, evaluatedMonth, weeks);

			this.Definition = definition;
			this.EvaluatedMonth = evaluatedMonth;
			// The weeks are materialised with ToList, so repeated reads see the same sequence.
			this.Weeks = weeks.ToList();
		}

		public Date FirstDay
		{
			// Reads the first day of the first week, which can lie before FirstRelevantDay; with
			// no weeks or no days First throws.
			get { return this.Weeks.First().Days.First().Date; }
		}

		public Date LastDay
		{
			get { return this.Weeks.Last().Days.Last().Date; }
		}

		public Date FirstRelevantDay
		{
			get { return this.Definition.FirstDayOfMonth; }
		}

		public Date LastRelevantDay
		{
			get { return this.Definition.LastDayOfMonth; }
		}

		public WorkingDayValidityType ReasonOfInvalidityBasedOnWeeks
		{
			get
			{
				if (!this.Weeks.Any())
				{
					return WorkingDayValidityType.Valid;
				}

				// Keeps the highest numeric validity value among the weeks, so the order of the
				// enum values decides which reason wins.
				int id = int.MinValue;

				foreach (var week in this.Weeks)
				{
					id = Math.Max(id, (int)week.EvaluatedWeek.ReasonOfInvalidity);
				}

				return (WorkingDayValidityType)id;
			}
		}

		public Date? LastValidWorkingDay
		{
			get
			{
				// Walks the relevant days in order and stops at the first invalid one: valid,
				// valid, invalid, valid returns the second day, and an invalid first relevant day
				// returns null.
				Date? lastValidWorkingDay = null;

				foreach (var week in this.Weeks)
				{
					foreach (var day in week.Days)
					{
						if (day.IsRelevant)
						{
							if (day.EvaluatedWorkingDay.IsValid)
							{
								lastValidWorkingDay = day.Date;
							}
							else
							{
								return lastValidWorkingDay;
							}
						}
					}
				}

				return lastValidWorkingDay;
			}
		}
	}
}
