// Stands in for System.Web.HttpRequestExtensions of Microsoft.Owin.Host.SystemWeb (not served): the OWIN context of a
// System.Web request.
using Microsoft.Owin;

namespace System.Web
{
	public static class HttpRequestExtensions
	{
		public static IOwinContext GetOwinContext(this HttpRequest request)
		{
			return new OwinContext(request.RequestContext.HttpContext);
		}
	}
}
