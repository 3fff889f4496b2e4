/*
 * Gathers the four lists of choices a client may combine into a calculation: time span results,
 * day results, absence causes and premium definitions. Each Get DTO here matches a Create DTO
 * carried by CreateCalculationComponentDto. A choice read from these lists can therefore be sent
 * back in the matching Create slot. Premium definitions also list the evaluation types allowed for
 * each.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.AbsenceCause;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.PremiumDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent
{
    /// <summary>
    /// The components a wage type calculation may be built from.
    /// </summary>
    public class PossibleWageTypeComponentsDto
    {
        public IEnumerable<GetTimeSpanCalculationResultWageTypeComponentDto> TimeSpanCalculationResults { get; set; }
        public IEnumerable<GetDayCalculationResultWageTypeComponentDto> DayCalculationResults { get; set; }
        public IEnumerable<GetAbsenceCauseWageTypeComponentDto> AbsenceCauses { get; set; }
        public IEnumerable<GetPossiblePremiumDefinitionWageTypeComponentDto> PremiumDefinitions { get; set; }
    }
}
