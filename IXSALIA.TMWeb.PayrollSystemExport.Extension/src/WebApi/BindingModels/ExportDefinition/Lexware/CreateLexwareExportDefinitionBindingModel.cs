/*
 * Request body for creating a Lexware export definition; ToCreateExportDefinitionDto copies the
 * inherited Number and Description unchanged into the model DTO, without an id.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lexware
{
    [DataContract]
    public class CreateLexwareExportDefinitionBindingModel : GeneralDataBindingModel
    {
        public CreateLexwareExportDefinitionDto ToCreateExportDefinitionDto()
        {
            return new CreateLexwareExportDefinitionDto
            {
                Number = Number,
                Description = Description
            };
        }
    }
}
