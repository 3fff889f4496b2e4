/*
 * Tells whether a month is read as a calendar month or as an evaluation month.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Common
{
    public enum MonthType
    {
        CalendarMonth = 1,
        EvaluationMonth = 2
    }
}
