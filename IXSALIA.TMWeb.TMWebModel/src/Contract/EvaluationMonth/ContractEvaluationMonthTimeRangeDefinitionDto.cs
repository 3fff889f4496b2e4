using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Contract.EvaluationMonth
{
    /// <summary>
    /// Which days form an evaluation month of a contract: it starts on the first day (the first of
    /// the month or FirstDay) of the same or the previous calendar month and lasts until the day
    /// before the next evaluation month starts.
    /// </summary>
    public class ContractEvaluationMonthTimeRangeDefinitionDto
    {
        public ContractEvaluationMonthTimeRangeDefinitionDto()
        {
        }

        public EvaluationMonthType MonthType { get; set; }

        public FirstDayOfEvaluationMonthTimeRangeType FirstDayType { get; set; }

        /// <summary>
        /// Day of month (1 to 31) the evaluation month starts on if FirstDayType is
        /// SpecificDayOfMonth; in shorter months the last day of the month is taken.
        /// </summary>
        public int FirstDay { get; set; }

        /// <summary>
        /// True if the date belongs to the evaluation month of the given year and month.
        /// </summary>
        public bool IsDateWithinMonth(Date date, int year, YearMonth month)
        {
            DateTime firstDayOfMonth = GetFirstDayOfMonth(new DateTime(year, (int)month, 1));
            DateTime firstDayOfNextMonth = GetFirstDayOfMonth(new DateTime(year, (int)month, 1).AddMonths(1));

            return date.DateTime.Date >= firstDayOfMonth && date.DateTime.Date < firstDayOfNextMonth;
        }

        private DateTime GetFirstDayOfMonth(DateTime calendarMonthOfEvaluationMonth)
        {
            DateTime calendarMonthOfStart = MonthType == EvaluationMonthType.PreviousCalendarMonth
                ? calendarMonthOfEvaluationMonth.AddMonths(-1)
                : calendarMonthOfEvaluationMonth;

            int dayOfStart = FirstDayType == FirstDayOfEvaluationMonthTimeRangeType.SpecificDayOfMonth ? FirstDay : 1;
            int daysInMonth = DateTime.DaysInMonth(calendarMonthOfStart.Year, calendarMonthOfStart.Month);

            return calendarMonthOfStart.AddDays(Math.Min(Math.Max(dayOfStart, 1), daysInMonth) - 1);
        }
    }
}
