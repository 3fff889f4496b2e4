/*
 * Full is 1 and Half is 2 here, while WorkingDayHolidayAppraisalType uses Half 2 and Full 3.
 */
namespace IXSALIA.TMWeb.TMWebModel.Holiday
{
    public enum HolidayAppraisal
    {
        Full = 1,
        Half = 2,
    }
}
