/*
 * Edit input for a Lodas export definition; it adds the long Id of the definition to the shared
 * create/edit fields.
 */
namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas
{
    public class EditLodasExportDefinitionDto : CreateEditLodasExportDefinitionBaseDto
    {
        public EditLodasExportDefinitionDto()
        {
        }

        public long Id { get; set; }
    }
}
