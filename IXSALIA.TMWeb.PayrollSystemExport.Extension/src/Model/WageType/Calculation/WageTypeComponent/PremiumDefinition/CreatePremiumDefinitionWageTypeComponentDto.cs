/*
 * Picks a premium definition by id, with one evaluation type for it, matching what
 * GetPossiblePremiumDefinitionWageTypeComponentDto offers.
 */
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.PremiumDefinition;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.PremiumDefinition
{
    public class CreatePremiumDefinitionWageTypeComponentDto
    {
        public long PremiumDefinitionId { get; set; }
        public PremiumDefinitionComponentEvaluationType EvaluationType { get; set; }
    }
}
