using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.PremiumDefinition;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation
{
    /// <summary>
    /// The premium definition part of a calculation component.
    /// </summary>
    public class PremiumDefinitionComponentForCalculationDto
    {
        public long PremiumDefinitionId { get; set; }
        public PremiumDefinitionComponentEvaluationType PremiumDefinitionEvaluationType { get; set; }
    }
}
