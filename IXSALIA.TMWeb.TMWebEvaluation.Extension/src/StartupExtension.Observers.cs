namespace IXSALIA.TMWeb.TMWebEvaluation.Extension
{
    using System;

    using IXSALIA.TMWeb.TMWebDependencyResolving;
    using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData;
    using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.ChangedEvent;
    using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Hubs.Export.StaffData;

    public static partial class StartupExtension
    {
        /// <summary>
        /// The staff data export execution core (one instance in the module container) pushes the state changes of
        /// its exports to the clients through the hub connector.
        /// </summary>
        private static void SubscribeObservers(IDependencyResolver resolver)
        {
            var staffDataExportExecutionCore = (IObservable<StaffDataExportExecutionStateChangedEvent>)resolver.Resolve<IStaffDataExportExecutionCore>();
            staffDataExportExecutionCore.Subscribe(new StaffDataExportHubConnector());
        }
    }
}
