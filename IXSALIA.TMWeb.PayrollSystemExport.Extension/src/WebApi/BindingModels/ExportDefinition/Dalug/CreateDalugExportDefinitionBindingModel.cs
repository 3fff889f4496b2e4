/*
 * Request body for creating a Dalug export definition; ToCreateExportDefinitionDto copies the
 * inherited Number and Description into the model DTO and sends no id.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Dalug
{
    [DataContract]
    public class CreateDalugExportDefinitionBindingModel : GeneralDataBindingModel
    {
        public CreateDalugExportDefinitionDto ToCreateExportDefinitionDto()
        {
            return new CreateDalugExportDefinitionDto
            {
                Number = Number,
                Description = Description
            };
        }
    }
}
