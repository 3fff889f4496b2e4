/*
 * Request body for creating a Lodas export definition; ToCreateExportDefinitionDto copies the
 * inherited Number and Description into the model DTO and sends no id.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lodas
{
    [DataContract]
    public class CreateLodasExportDefinitionBindingModel : GeneralDataBindingModel
    {
        public CreateLodasExportDefinitionDto ToCreateExportDefinitionDto()
        {
            return new CreateLodasExportDefinitionDto
            {
                Number = Number,
                Description = Description
            };
        }
    }
}
