/*
 * Base for rounding: the full hour (1) or the working time period (2).
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation
{
    public enum RoundingBaseType
    {
        FullHour = 1,
        WorkingTimePeriod = 2,
    }
}
