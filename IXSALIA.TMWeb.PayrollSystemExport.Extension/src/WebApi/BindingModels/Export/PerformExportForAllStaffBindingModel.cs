/*
 * Request body that starts an export for all staff; it carries no id, and its override returns a
 * selection of type AllStaff with no staff or group set.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export
{
    [DataContract]
    public class PerformExportForAllStaffBindingModel : PerformExportBaseBindingModel
    {
        protected override ExportStartParametersStaffSelectionDto ToStaffSelectionDto()
        {
            return new ExportStartParametersStaffSelectionDto { SelectionType = ExportStaffSelectionType.AllStaff };
        }
    }
}
