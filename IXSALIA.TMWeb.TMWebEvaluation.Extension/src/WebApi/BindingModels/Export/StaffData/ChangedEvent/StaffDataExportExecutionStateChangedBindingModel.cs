using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.ChangedEvent;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData.ChangedEvent
{
    /// <summary>
    /// The state change of a staff data export as pushed to the clients.
    /// </summary>
    public class StaffDataExportExecutionStateChangedBindingModel
    {
        public StaffDataExportExecutionStateChangedBindingModel(StaffDataExportExecutionStateChangedEvent changedEvent)
        {
            ExportExecutionId = changedEvent.ExportExecutionId;
            NewState = (StaffDataExportExecutionStateTypeWebApi)changedEvent.NewState;
        }

        public long ExportExecutionId { get; set; }

        public StaffDataExportExecutionStateTypeWebApi NewState { get; set; }
    }
}
