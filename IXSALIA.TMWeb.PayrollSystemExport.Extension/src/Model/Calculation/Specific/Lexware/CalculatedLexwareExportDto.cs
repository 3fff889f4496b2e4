using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.MonthlyCapturingDefinition;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lexware
{
    /// <summary>
    /// Holds the calculated monthly results of a Lexware export.
    /// </summary>
    public class CalculatedLexwareExportDto
    {
        public CalculatedLexwareExportDto()
        {}

        public CalculatedMonthlyCapturingDefinitionDto MonthlyCapturingDefinition { get; set; }
    }
}
