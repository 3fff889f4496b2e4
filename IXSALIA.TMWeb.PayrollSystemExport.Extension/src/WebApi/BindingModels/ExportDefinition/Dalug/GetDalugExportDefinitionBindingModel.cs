/*
 * Dalug definition view without monthly details; the constructor passes the DTO's Id, or 0 for a
 * null DTO, and the base then copies Number and Description.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Dalug
{
    [DataContract]
    public class GetDalugExportDefinitionBindingModel : GetExportDefinitionBaseBindingModel
    {
        public GetDalugExportDefinitionBindingModel()
        {
        }

        public GetDalugExportDefinitionBindingModel(DalugExportDefinitionDto exportDefinition)
            : base(exportDefinition?.Id ?? 0, exportDefinition)
        {
        }
    }
}
