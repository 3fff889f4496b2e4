using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.MonthlyCapturingDefinition;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation
{
    /// <summary>
    /// An export definition with the wage types its monthly capturing definition calculates.
    /// </summary>
    public abstract class ExportDefinitionForCalculationBaseDto<TMonthlyCapturingDefinitionForCalculationDto>
        where TMonthlyCapturingDefinitionForCalculationDto : MonthlyCapturingDefinitionForCalculationBaseDto
    {
        public long Id { get; set; }
        public TMonthlyCapturingDefinitionForCalculationDto MonthlyCapturingDefinition { get; set; }
    }
}
