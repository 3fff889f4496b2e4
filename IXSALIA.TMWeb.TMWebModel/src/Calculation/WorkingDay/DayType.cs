/*
 * Separates the calendar day (1) from the working day (2).
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public enum DayType
    {
        CalendarDay = 1,
        WorkingDay = 2,
    }
}
