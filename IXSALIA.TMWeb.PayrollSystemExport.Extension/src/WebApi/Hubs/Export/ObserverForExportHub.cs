/*
 * Forwards export execution state changes to SignalR clients of the export hub. It is injected
 * into the export state publisher during startup. OnNext does not await the delivery: it starts
 * the work through DefaultTaskScheduler and returns. That work looks up the users allowed
 * ExportPayrollSystemExecutionRead and sends each of them ExportStateChanged with a binding model
 * built from the event. Completion and error notifications are ignored.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Execution;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Hubs.Export;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using System;
using System.Threading;
using System.Threading.Tasks;
using DependencyResolving = IXSALIA.TMWeb.TMWebDependencyResolving.DependencyResolving;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Hubs.Export;

public class ObserverForExportHub : IObserver<ExportExecutionStateChangedEvent>
{
    /// <summary>
    /// The hub context is fetched once per type and shared by all instances.
    /// </summary>
    private static readonly Microsoft.AspNet.SignalR.IHubContext hubContext = Microsoft.AspNet.SignalR.GlobalHost.ConnectionManager.GetHubContext<ExportHub>();

    public ObserverForExportHub()
    {

    }

    void IObserver<ExportExecutionStateChangedEvent>.OnCompleted()
    {

    }

    void IObserver<ExportExecutionStateChangedEvent>.OnError(Exception error)
    {

    }

    void IObserver<ExportExecutionStateChangedEvent>.OnNext(ExportExecutionStateChangedEvent value)
    {
        // The started task is not awaited here, so OnNext returns before any message is sent.
        DefaultTaskScheduler.StartNewAsync(async () =>
        {
            await OnNextAsync(value);
        }, "observer pattern for changed export execution state");
    }

    private async Task OnNextAsync(ExportExecutionStateChangedEvent value, CancellationToken cancellationToken = default)
    {
        // Null events are ignored.
        if (value is null)
        {
            return;
        }

        using IDependencyResolver resolver = DependencyResolving.GetResolver();

        foreach (long userId in await resolver.Resolve<IFeatureHandler>().GetIdsOfUserWhoCanUseFeatureAsync(FeatureTypeWebApi.ExportPayrollSystemExecutionRead, cancellationToken))
        {
            var bindingModel = new ExportStateChangedBindingModel(value);

            // Clients are addressed by user id string, for example 42 becomes "42". Each user gets
            // a freshly built binding model.
            hubContext.Clients.User(userId.ToString()).ExportStateChanged(bindingModel);
        }
    }
}
