/*
 * Shared input fields for creating or editing a Dalug export definition; Description starts as an
 * empty string rather than null, and Number starts at 0.
 */
namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug
{
    public abstract class CreateEditDalugExportDefinitionBaseDto
    {
        protected CreateEditDalugExportDefinitionBaseDto()
        {
        }

        public int Number { get; set; }
        public string Description { get; set; } = string.Empty;
    }
}
