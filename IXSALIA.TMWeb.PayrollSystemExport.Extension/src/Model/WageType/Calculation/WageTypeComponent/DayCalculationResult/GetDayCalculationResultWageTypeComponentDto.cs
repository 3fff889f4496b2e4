/*
 * Offers a day calculation result type that a wage type calculation may use;
 * PossibleWageTypeComponentsDto lists these.
 */
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.DayCalculationResult;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.DayCalculationResult
{
    public class GetDayCalculationResultWageTypeComponentDto
    {
        public DayCalculationResultType CalculationResultType { get; set; }
    }
}
