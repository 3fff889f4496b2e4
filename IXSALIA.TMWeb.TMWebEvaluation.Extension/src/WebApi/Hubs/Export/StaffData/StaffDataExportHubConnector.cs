/*
 * Forwards staff data export state change events to SignalR clients: as an observer of
 * StaffDataExportExecutionStateChangedEvent, it converts each non-null event into a binding model
 * and broadcasts it to every client of StaffDataExportHub.
 */
using System;



using IXSALIA.TMWeb.TMWebApi.Hubs.StaffDataExport;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.ChangedEvent;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData.ChangedEvent;
using Microsoft.AspNet.SignalR;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Hubs.Export.StaffData
{
    /// <summary>
    /// used as proxy between controllers (server side) and the background thread
    /// taken from http://stackoverflow.com/questions/24488641/simple-service-injection-example-for-asp-net-web-api
    /// or from http://stackoverflow.com/questions/13250276/using-signalr-within-asp-net-webapi
    /// </summary>
    public class StaffDataExportHubConnector : IObserver<StaffDataExportExecutionStateChangedEvent>
    {
        private readonly IHubContext hubContext;

        public StaffDataExportHubConnector()
        {
            // The hub context comes from the global SignalR connection manager, so SignalR must be
            // set up before this object is created; it lets code outside a hub instance push
            // messages.
            hubContext = GlobalHost.ConnectionManager.GetHubContext<StaffDataExportHub>();
        }

        void IObserver<StaffDataExportExecutionStateChangedEvent>.OnCompleted()
        { /*nothing to do */ }

        void IObserver<StaffDataExportExecutionStateChangedEvent>.OnError(Exception error)
        { /*nothing to do */ }

        void IObserver<StaffDataExportExecutionStateChangedEvent>.OnNext(StaffDataExportExecutionStateChangedEvent changedEvent)
        {
            if (changedEvent == null)
            {
                return;
            }

            var bindingModel = new StaffDataExportExecutionStateChangedBindingModel(changedEvent);
            // Clients.All is dynamic: this call invokes a client-side method named
            // StaffDataExportExecutionStateChanged on every connection, with no per-user
            // filtering.
            hubContext.Clients.All.StaffDataExportExecutionStateChanged(bindingModel);
        }
    }
}
