/*
 * Activates the payroll system export module at startup, but only when its license is confirmed.
 * ConfigureAsync asks the license cache whether the module's license type is activated. If it is
 * not, it logs and returns without changing anything. Otherwise it marks the module as activated
 * and then updates usable entities, the Unity configuration and the database, in that order. The
 * Unity step loads the module's own container configuration and then registers the export state
 * publisher, so that it receives the SignalR hub observer through method injection.
 */
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.Execution;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Execution;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Hubs.Export;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using System;
using System.Threading;
using System.Threading.Tasks;
using Unity;
using Unity.Injection;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension;

public static partial class StartupExtension
{
    /// <summary>
    /// The single license type used for both the activation check and the module's Unity
    /// configuration.
    /// </summary>
    public static readonly DistributionModuleLicenseType DistributionModuleLicenseType = DistributionModuleLicenseType.TMWebPayrollSystemExport;

    private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(StartupExtension));

    /// <summary>
    /// Configures all running consequences for this extension of TMWeb.
    /// </summary>
    public static async Task ConfigureAsync(CancellationToken cancellationToken = default)
    {
        using IDependencyResolver resolver = DependencyResolving.GetResolver();

        // The resolver is disposed when the method ends. If this check fails, the module is
        // neither recorded as activated nor added to the container.
        if (!await resolver.Resolve<TMWebCoreInterfaces.License.ILoadedDistributionModuleLicenseCache>().IsActivatedAsync(DistributionModuleLicenseType, cancellationToken))
        {
            logger.Info($"license for {DistributionModuleLicenseType} distribution module is missing or invalid");
            return;
        }

        // The module is recorded as activated only after the license check has passed, and before
        // any of the update steps run.
        Activation.AddActivatedDistributionModule(DistributionModuleLicenseType);

        UpdateUsableEntities();
        UpdateUnityConfiguration();
        UpdateDatabase();

        logger.Info($"license for {DistributionModuleLicenseType} distribution module is valid and loaded");
    }

    private static void UpdateUnityConfiguration()
    {
        UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType);
        // This runs after the module's configuration has been loaded into the same default
        // container.
        SubscribeObservers(UnityConfig.DefaultContainer);
    }

    /// <summary>
    /// The publisher of the export state gets its observers through SubscribeMany (Unity's method injection), as the
    /// program's start does for the sources of the core.
    /// </summary>
    private static void SubscribeObservers(IUnityContainer container)
    {
        // Each time the container builds an ExportStateChangedEventPublisher, it calls
        // SubscribeMany with a one-element array. That element is a resolved ObserverForExportHub.
        container.RegisterType<ExportStateChangedEventPublisher>(new InjectionMethod(nameof(ExportStateChangedEventPublisher.SubscribeMany),
            new ResolvedArrayParameter<IObserver<ExportExecutionStateChangedEvent>>(new ResolvedParameter<ObserverForExportHub>())));
    }

    private static void UpdateDatabase()
    {

    }
}
