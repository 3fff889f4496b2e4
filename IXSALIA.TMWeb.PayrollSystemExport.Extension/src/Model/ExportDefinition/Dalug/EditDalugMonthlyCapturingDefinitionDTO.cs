using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug
{
    /// <summary>
    /// Input that replaces the set of wage types captured monthly for Dalug, given by Id.
    /// </summary>
    public class EditDalugMonthlyCapturingDefinitionDto
    {
        public EditDalugMonthlyCapturingDefinitionDto()
        {
        }

        public IEnumerable<long> WageTypeIds { get; set; }
    }
}
