using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.MonthlyCapturingDefinition;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lodas
{
    /// <summary>
    /// Holds the calculated monthly results of a Lodas export.
    /// </summary>
    public class CalculatedLodasExportDto
    {
        public CalculatedLodasExportDto()
        {}

        public CalculatedMonthlyCapturingDefinitionDto MonthlyCapturingDefinition { get; set; }
    }
}
