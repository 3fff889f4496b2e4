/*
 * Whether a month is past, current or prospective, as 1, 2 and 3.
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation.Month
{
    public enum MonthChronologicalStateType
    {
        PastMonth = 1,
        CurrentMonth = 2,
        ProspectiveMonth = 3,
    }
}
