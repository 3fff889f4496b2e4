/*
 * Modes for calculating an absence's duration, numbered 3 to 5; the values 0 to 2 name no member.
 */
namespace IXSALIA.TMWeb.TMWebModel
{
    public enum CalculationForAbsenceDurationType
    {
        RemainingAllocatedTime = 3,
        CustomValue = 4,
        AutoFullOrHalfAllocatedTime = 5
    }
}
