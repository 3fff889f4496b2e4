/*
 * Shared input fields for creating or editing a Lexware export definition; Description starts as
 * an empty string rather than null, and Number starts at 0.
 */
namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware
{
    public abstract class CreateEditLexwareExportDefinitionBaseDto
    {
        protected CreateEditLexwareExportDefinitionBaseDto()
        {
        }

        public int Number { get; set; }
        public string Description { get; set; } = string.Empty;
    }
}
