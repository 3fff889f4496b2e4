namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition
{
    /// <summary>
    ///     Common settings of one contract that should be exported
    /// </summary>
    public class CommonExportSettingsOfContractDto
    {
        public CommonExportSettingsOfContractDto()
        {
        }

        /// <summary>
        /// When false, this contract is left out of the export.
        /// </summary>
        public bool ShouldExport { get; set; }
        public GetCommonExportDefinitionDto ExportDefinition { get; set; }
    }
}
