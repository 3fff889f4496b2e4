/*
 * Result of a Dalug export calculation, carrying the calculated monthly capturing definition with
 * its per-staff values.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.MonthlyCapturingDefinition;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Dalug
{
    public class CalculatedDalugExportDto
    {
        public CalculatedDalugExportDto()
        {}

        public CalculatedMonthlyCapturingDefinitionDto MonthlyCapturingDefinition { get; set; }
    }
}
