/*
 * Shared input fields for creating or editing a Lodas export definition; Description starts as an
 * empty string rather than null, and Number starts at 0.
 */
namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas
{
    public abstract class CreateEditLodasExportDefinitionBaseDto
    {
        protected CreateEditLodasExportDefinitionBaseDto()
        {
        }

        public int Number { get; set; }
        public string Description { get; set; } = string.Empty;
    }
}
