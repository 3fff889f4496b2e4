/*
 * Offers a time span calculation result type that a wage type calculation may use;
 * PossibleWageTypeComponentsDto lists these.
 */
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult
{
    public class GetTimeSpanCalculationResultWageTypeComponentDto
    {
        public TimeSpanCalculationResultType CalculationResultType { get; set; }
    }
}
