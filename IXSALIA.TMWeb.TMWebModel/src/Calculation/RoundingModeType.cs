/*
 * Rounding direction: down is 1 and up is 2, so 0 names neither.
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation
{
    public enum RoundingModeType
    {
        RoundDown = 1,
        RoundUp = 2,
    }
}
