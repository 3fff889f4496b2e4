using System.Web.Http;
using Newtonsoft.Json;

namespace IXSALIA.TMWeb.TMWebApi
{
	/// <summary>
	/// Web API: attribute routes of the controllers, the conventional api route, and JSON as the only formatter.
	/// </summary>
	public static class WebApiConfig
	{
		public static void Register(HttpConfiguration config)
		{
			config.MapHttpAttributeRoutes();
			config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{id}", new { id = RouteParameter.Optional });
			config.Formatters.Remove(config.Formatters.XmlFormatter);
			config.Formatters.JsonFormatter.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
			config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.LocalOnly;
			config.EnsureInitialized();
		}
	}
}
