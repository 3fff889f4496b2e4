/*
 * Worked-day appraisal with only None (1) and Full (2), and no half value.
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public enum WorkedDayAppraisalType
    {
        None = 1,
        Full = 2,
    }
}
