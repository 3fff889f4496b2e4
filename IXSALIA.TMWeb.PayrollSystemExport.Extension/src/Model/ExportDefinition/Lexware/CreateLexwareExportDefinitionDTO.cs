/*
 * Input shape for creating a Lexware export definition; it adds nothing to the shared create/edit
 * base.
 */
namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware
{
    public class CreateLexwareExportDefinitionDto : CreateEditLexwareExportDefinitionBaseDto
    {
        public CreateLexwareExportDefinitionDto()
        {
        }
    }
}
