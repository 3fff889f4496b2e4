/*
 * Chooses between the calendar month (1) and the evaluation month (2).
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation
{
    public enum MonthType
    {
        CalendarMonth = 1,

        EvaluationMonth = 2
    }
}
