using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition
{
    /// <summary>
    /// Core for handling export definitions.
    /// </summary>
    public interface IExportDefinitionCore
    {
        /// <summary>
        /// Gets all export definitions for specified <paramref name="payrollSystemType"/>.
        /// </summary>
        /// <returns>All export definitions of the specified payroll system.</returns>
        IEnumerable<GetCommonExportDefinitionDto> GetExportDefinitionsForPayrollSystem(PayrollSystemType payrollSystemType);
    }
}
