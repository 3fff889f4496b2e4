/*
 * Start or end of working time or of a break, numbered 1 to 4.
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation.BookingAdjustment
{
    public enum BookingStateForRasterEvaluationType
    {
        WorkingTimeStart = 1,
        WorkingTimeEnd = 2,
        BreakStart = 3,
        BreakEnd = 4,
    }
}
