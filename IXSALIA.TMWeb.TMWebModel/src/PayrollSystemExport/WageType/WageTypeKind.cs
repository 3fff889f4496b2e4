/*
 * Wage type kinds 1 to 4: day, time span, holiday and work shift.
 */
namespace IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType
{
    public enum WageTypeKind
    {
        Day = 1,
        TimeSpan = 2,
        Holiday = 3,
        WorkShiftWageType = 4,
    }
}
