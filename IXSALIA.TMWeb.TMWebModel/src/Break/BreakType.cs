/*
 * Break definition kinds numbered 1 to 5; no member has the value 0.
 */
namespace IXSALIA.TMWeb.TMWebModel.Break
{
    public enum BreakType
    {
        FixedBreak = 1,
        FlexibleBreak = 2,
        WorkingTimeDependentBreak = 3,
        WorkingDayBreak = 4,
        LunchBreak = 5
    }
}
