/*
 * Edit input for a Lexware export definition; it adds the long Id of the definition to the shared
 * create/edit fields.
 */
namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware
{
    public class EditLexwareExportDefinitionDto : CreateEditLexwareExportDefinitionBaseDto
    {
        public EditLexwareExportDefinitionDto()
        {
        }

        public long Id { get; set; }
    }
}
