/*
 * Whether the evaluation month is the calendar month (1) or the previous calendar month (2).
 */
namespace IXSALIA.TMWeb.TMWebModel.Contract.EvaluationMonth
{
    public enum EvaluationMonthType
    {
        CalendarMonth = 1,
        PreviousCalendarMonth = 2,
    }
}
