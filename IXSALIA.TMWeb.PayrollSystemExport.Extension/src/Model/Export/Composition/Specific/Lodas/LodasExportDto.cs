/*
 * Extends the shared export result with the Lodas calculation result, its evaluated wage types and
 * a Lodas configuration read model; none has a default, so each stays null until assigned.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration.Lodas;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Lodas
{
    public class LodasExportDto : PayrollSystemExportDto
    {
        public LodasExportDto()
        {
        }

        public CalculatedLodasExportDto CalculationResult { get; set; }
        public IEnumerable<EvaluatedLodasWageTypeOfExportDto> WageTypes { get; set; }
        public GetLodasConfigurationDto LodasConfiguration { get; set; }
    }
}
