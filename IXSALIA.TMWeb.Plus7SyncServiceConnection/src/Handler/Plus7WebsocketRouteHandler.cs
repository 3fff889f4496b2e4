/*
 * Sends every routed request to a fresh Plus7WebsocketHttpHandler, ignoring the request context.
 */
using System.Web;
using System.Web.Routing;

namespace IXSALIA.TMWeb.Plus7SyncServiceConnection.Handler
{
	public class Plus7WebsocketRouteHandler : IRouteHandler
	{
		public IHttpHandler GetHttpHandler(RequestContext requestContext)
		{
			return new Plus7WebsocketHttpHandler();
		}
	}
}
