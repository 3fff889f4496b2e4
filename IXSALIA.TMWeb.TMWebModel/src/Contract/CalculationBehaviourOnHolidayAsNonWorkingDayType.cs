/*
 * Treatment of a holiday as a non-working day: reduce the allocated time (1) or generate a time
 * account correction (2).
 */
namespace IXSALIA.TMWeb.TMWebModel.Contract
{
    public enum CalculationBehaviourOnHolidayAsNonWorkingDayType
    {
        ReduceAllocatedTime = 1,
        GenerateTimeAccountCorrection = 2,
    }
}
