/*
 * Input shape for creating a Dalug export definition; it adds nothing to the shared create/edit
 * base.
 */
namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug
{
    public class CreateDalugExportDefinitionDto : CreateEditDalugExportDefinitionBaseDto
    {
        public CreateDalugExportDefinitionDto()
        {
        }
    }
}
