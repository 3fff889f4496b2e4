using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.PremiumDefinition;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.PremiumDefinition
{
    /// <summary>
    /// A premium definition that may be used in a calculation, with the evaluation types allowed for it.
    /// </summary>
    public class GetPossiblePremiumDefinitionWageTypeComponentDto
    {
        public long PremiumDefinitionId { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public IEnumerable<PremiumDefinitionComponentEvaluationType> EvaluationTypes { get; set; }
    }
}
