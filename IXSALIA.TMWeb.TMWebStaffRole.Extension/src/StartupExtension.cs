using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;

using System.Threading;
using System.Threading.Tasks;
using System.Web.Routing;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension
{
    public static class StartupExtension
    {
        public static readonly DistributionModuleLicenseType DistributionModuleLicenseType = DistributionModuleLicenseType.TMWebStaffRole;

        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(StartupExtension));

        /// <summary>
        /// Registers the module and the app websocket route only when its licence is activated;
        /// otherwise only a log line is written.
        /// </summary>
        public static async Task ConfigureAsync(CancellationToken cancellationToken = default)
        {
            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                if (await resolver.Resolve<ILoadedDistributionModuleLicenseCache>().IsActivatedAsync(DistributionModuleLicenseType, cancellationToken))
                {
                    Activation.AddActivatedDistributionModule(DistributionModuleLicenseType);

                    // The module container maps the core's IObserverForAppCommunicationHandler to the app
                    // observer, so the observer sources built from now on push their changes to the app.
                    UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType);
                    AddAppWebsocketRoute();

                    logger.Info($"license for {DistributionModuleLicenseType} distribution module is valid and loaded");
                }
                else
                {
                    logger.Info($"license for {DistributionModuleLicenseType} is missing or invalid");
                }
            }
        }

        private static void AddAppWebsocketRoute()
        {
            // Web API's route api/{controller}/{id} is already registered and would take the path, so
            // the websocket route goes first.
            using (RouteTable.Routes.GetWriteLock())
            {
                RouteTable.Routes.Insert(0, new Route(AppWebsocketRouteHandler.Url, new AppWebsocketRouteHandler()));
            }
        }
    }
}
