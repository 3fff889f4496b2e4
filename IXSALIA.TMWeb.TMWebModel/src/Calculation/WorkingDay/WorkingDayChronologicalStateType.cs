/*
 * Past, current or prospective working day as 1 to 3, with Unknown at 4.
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public enum WorkingDayChronologicalStateType
    {
        PastWorkingDay = 1,
        CurrentWorkingDay = 2,
        ProspectiveWorkingDay = 3,
        Unknown = 4,
    }
}
