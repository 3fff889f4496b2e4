using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Execution;
using IXSALIA.TMWeb.TMWebUtils;
using System;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Execution
{
    /// <summary>
    /// Publisher for asynchronous notifications to registered subscribers about changes of the export state.
    /// </summary>
    public interface IExportStateChangedEventPublisher : ITMWebObservable<ExportExecutionStateChangedEvent>, IObservable<ExportExecutionStateChangedEvent>
    {
        /// <summary>
        /// Publishes the event <paramref name="exportStateChangedEvent"/> to all subscribers.
        /// </summary>
        void Publish(ExportExecutionStateChangedEvent exportStateChangedEvent);
    }
}
