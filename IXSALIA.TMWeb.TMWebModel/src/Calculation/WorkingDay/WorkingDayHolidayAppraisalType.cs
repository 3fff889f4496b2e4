/*
 * None, Half and Full as 1, 2 and 3, whereas HolidayAppraisal uses Full 1 and Half 2.
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public enum WorkingDayHolidayAppraisalType
    {
        None = 1,
        Half = 2,
        Full = 3,
    }
}
