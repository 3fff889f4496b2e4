/*
 * Web API copy of StaffDataExportExecutionStateType, with identical names and numbers 1 to 4.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData.ChangedEvent
{
    public enum StaffDataExportExecutionStateTypeWebApi
    {
        Queued = 1,
        Running = 2,
        Successful = 3,
        Failed = 4
    }
}
