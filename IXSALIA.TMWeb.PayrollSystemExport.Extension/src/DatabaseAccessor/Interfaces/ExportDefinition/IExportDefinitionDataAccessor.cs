using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.ExportDefinition
{
    /// <summary>
    ///     The database accessor interface for export definitions of all payroll systems.
    /// </summary>
    public interface IExportDefinitionDataAccessor
    {
        /// <summary>
        ///     Gets the common export definitions for the specified payroll system type.
        /// </summary>
        /// <param name="payrollSystemType">The type of the payroll system, for which the common export definitions should be requested.</param>
        /// <returns>All common export definitions for the specifid payroll system type.</returns>
        IEnumerable<GetCommonExportDefinitionDto> GetExportDefinitionsForPayrollSystem(PayrollSystemType payrollSystemType);
    }
}
