/*
 * Execution states of a staff data export, valued 1 to 4; zero is unnamed.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.ChangedEvent
{
    public enum StaffDataExportExecutionStateType
    {
        Queued = 1,
        Running = 2,
        Successful = 3,
        Failed = 4
    }
}
