/*
 * Extends the shared export result with the Dalug calculation result, its evaluated wage types and
 * the Dalug configuration; none has a default, so each stays null until assigned.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Dalug
{
    public class DalugExportDto : PayrollSystemExportDto
    {
        public DalugExportDto()
        {
        }

        public CalculatedDalugExportDto CalculationResult { get; set; }
        public IEnumerable<EvaluatedDalugWageTypeOfExportDto> WageTypes { get; set; }
        public DalugConfigurationDto DalugConfiguration { get; set; }
    }
}
