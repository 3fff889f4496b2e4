/*
 * Input carrying the wage type ids for a Lexware monthly capturing definition; WageTypeIds has no
 * default and is null until set.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware
{
    public class EditLexwareMonthlyCapturingDefinitionDto
    {
        public EditLexwareMonthlyCapturingDefinitionDto()
        {
        }

        public IEnumerable<long> WageTypeIds { get; set; }
    }
}
