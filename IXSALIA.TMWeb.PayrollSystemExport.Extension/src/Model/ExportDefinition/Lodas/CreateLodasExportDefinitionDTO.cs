/*
 * Input shape for creating a Lodas export definition; it adds nothing to the shared create/edit
 * base.
 */
namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas
{
    public class CreateLodasExportDefinitionDto : CreateEditLodasExportDefinitionBaseDto
    {
        public CreateLodasExportDefinitionDto()
        {
        }
    }
}
