/*
 * Lexware definition view without monthly details; it passes the DTO's Id, or 0 for a null DTO, to
 * the base, which copies Number and Description.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lexware
{
    [DataContract]
    public class GetLexwareExportDefinitionBindingModel : GetExportDefinitionBaseBindingModel
    {
        public GetLexwareExportDefinitionBindingModel()
        {
        }

        public GetLexwareExportDefinitionBindingModel(LexwareExportDefinitionDto exportDefinition)
            : base(exportDefinition?.Id ?? 0, exportDefinition)
        {
        }
    }
}
