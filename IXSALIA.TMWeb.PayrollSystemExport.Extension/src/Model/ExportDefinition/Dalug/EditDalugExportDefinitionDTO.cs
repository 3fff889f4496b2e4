namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug
{
    /// <summary>
    /// Input for editing a Dalug definition. Id picks the definition to change.
    /// </summary>
    public class EditDalugExportDefinitionDto : CreateEditDalugExportDefinitionBaseDto
    {
        public EditDalugExportDefinitionDto()
        {
        }

        public long Id { get; set; }
    }
}
