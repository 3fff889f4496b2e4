namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Contract
{
    /// <summary>
    /// Whether a contract is exported and with which export definition; a null id removes the assignment.
    /// </summary>
    public class SetExportDefinitionOfContractDto
    {
        public bool IsRelevantForExport { get; set; }
        public long? ExportDefintionId { get; set; }
    }
}
