/*
 * Declares the single-day calculation contract: one WorkingDayCalculationBaseDto in, one
 * EvaluatedWorkingDayDto out.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay
{
    public interface IFullWorkingDayCalculationCore
    {
        EvaluatedWorkingDayDto CalculateWorkingDay(WorkingDayCalculationBaseDto calculationBase);
    }
}
