/*
 * Input carrying the wage type ids for a Lodas monthly capturing definition; WageTypeIds has no
 * default and is null until set.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas
{
    public class EditLodasMonthlyCapturingDefinitionDto
    {
        public EditLodasMonthlyCapturingDefinitionDto()
        {
        }

        public IEnumerable<long> WageTypeIds { get; set; }
    }
}
