/*
 * View of an export definition given as GetCommonExportDefinitionDto; the constructor passes the
 * DTO's Id, or 0 when the DTO is null, and the base constructor fills Number and Description.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition
{
    /// <summary>
    /// An export definition of the configured payroll system.
    /// </summary>
    [DataContract]
    public class GetExportDefinitionBindingModel : GetExportDefinitionBaseBindingModel
    {
        public GetExportDefinitionBindingModel()
        {
        }

        public GetExportDefinitionBindingModel(GetCommonExportDefinitionDto exportDefinition)
            : base(exportDefinition?.Id ?? 0, exportDefinition)
        {
        }
    }
}
