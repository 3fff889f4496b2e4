/*
 * Lodas definition view without monthly details; the constructor passes the DTO's Id, or 0 for a
 * null DTO, and the base copies Number and Description.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lodas
{
    [DataContract]
    public class GetLodasExportDefinitionBindingModel : GetExportDefinitionBaseBindingModel
    {
        public GetLodasExportDefinitionBindingModel()
        {
        }

        public GetLodasExportDefinitionBindingModel(LodasExportDefinitionDto exportDefinition)
            : base(exportDefinition?.Id ?? 0, exportDefinition)
        {
        }
    }
}
