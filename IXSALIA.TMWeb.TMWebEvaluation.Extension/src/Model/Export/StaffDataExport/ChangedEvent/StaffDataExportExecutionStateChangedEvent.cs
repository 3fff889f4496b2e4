/*
 * Event payload stating that the export execution with ExportExecutionId moved to NewState.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.ChangedEvent
{
    public class StaffDataExportExecutionStateChangedEvent
    {
        public long ExportExecutionId { get; set; }
        public StaffDataExportExecutionStateType NewState { get; set; }
    }
}
