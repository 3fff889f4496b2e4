/*
 * Extends the shared export result with the Lexware calculation result and its evaluated wage
 * types; unlike the Dalug and Lodas variants it carries no configuration object.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lexware;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Lexware
{
    public class LexwareExportDto : PayrollSystemExportDto
    {
        public LexwareExportDto()
        {
        }

        public CalculatedLexwareExportDto CalculationResult { get; set; }
        public IEnumerable<EvaluatedLexwareWageTypeOfExportDto> WageTypes { get; set; }
    }
}
