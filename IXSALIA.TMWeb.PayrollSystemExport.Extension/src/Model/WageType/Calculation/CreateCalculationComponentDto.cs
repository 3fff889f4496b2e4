/*
 * Holds one step of a wage type calculation as a client sends it. The step pairs a connector with
 * one of four component kinds. Each kind is a DTO that carries only the id or enum value picking
 * its source.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.AbsenceCause;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.PremiumDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation
{
    /// <summary>
    /// One component of a calculation: exactly one of the parts is set; every component but the first has a connector.
    /// </summary>
    public class CreateCalculationComponentDto
    {
        /// <summary>
        /// Nullable because the first component has no earlier component to be joined to.
        /// </summary>
        public ConnectorType? Connector { get; set; }
        public CreateTimeSpanCalculationResultWageTypeComponentDto TimeSpanCalculationResultComponent { get; set; }
        public CreateDayCalculationResultWageTypeComponentDto DayCalculationResultComponent { get; set; }
        public CreateAbsenceCauseWageTypeComponentDto AbsenceCauseComponent { get; set; }
        public CreatePremiumDefinitionWageTypeComponentDto PremiumDefinitionComponent { get; set; }
    }
}
