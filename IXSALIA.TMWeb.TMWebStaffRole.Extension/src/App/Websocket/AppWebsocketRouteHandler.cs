using System.Web;
using System.Web.Routing;
using IXSALIA.TMWeb.TMWebApi.App;
using IXSALIA.TMWeb.TMWebDependencyResolving;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket
{
	/// <summary>
	/// Routes each request of the app websocket to the handler the loaded module container gives.
	/// </summary>
	public class AppWebsocketRouteHandler : IRouteHandler
	{
		public const string Url = "api/app/websocket";

		public IHttpHandler GetHttpHandler(RequestContext requestContext)
		{
			using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
			{
				return dependencyResolver.Resolve<IAppWebsocketHttpHandler>();
			}
		}
	}
}
