/*
 * Returns the common export definitions of one payroll system type by handing the type straight to
 * the export definition data accessor, with no checks or changes of its own.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;

#pragma warning disable 1591

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.ExportDefinition
{
  public class ExportDefinitionCore : IExportDefinitionCore
  {
    private readonly IExportDefinitionDataAccessor dataAccessor;

    public ExportDefinitionCore(IExportDefinitionDataAccessor dataAccessor)
    {
      this.dataAccessor = dataAccessor;
    }

    /// <summary>
    /// Which definitions match the given type is decided entirely by the data accessor; no
    /// filtering happens here.
    /// </summary>
    public IEnumerable<GetCommonExportDefinitionDto> GetExportDefinitionsForPayrollSystem(PayrollSystemType payrollSystemType)
    {
      return this.dataAccessor.GetExportDefinitionsForPayrollSystem(payrollSystemType);
    }
  }

}

#pragma warning restore 1591
