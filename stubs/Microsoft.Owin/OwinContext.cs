// Stands in for Microsoft.Owin.IOwinContext / OwinContext and Microsoft.Owin.Security.IAuthenticationManager (Microsoft.Owin,
// not served): the OWIN context of a System.Web request; its authentication user is the request's HttpContext.User, which
// the sign-in stand-in sets.
using System.Security.Claims;
using System.Web;
using Microsoft.Owin.Security;

namespace Microsoft.Owin
{
	public interface IOwinContext
	{
		IAuthenticationManager Authentication { get; }
	}

	public class OwinContext : IOwinContext, IAuthenticationManager
	{
		private readonly HttpContextBase httpContext;

		public OwinContext(HttpContextBase httpContext)
		{
			this.httpContext = httpContext;
		}

		public IAuthenticationManager Authentication => this;

		public ClaimsPrincipal User
		{
			get
			{
				var user = httpContext.User;
				return user as ClaimsPrincipal ?? (user == null ? null : new ClaimsPrincipal(user));
			}
		}
	}
}

namespace Microsoft.Owin.Security
{
	public interface IAuthenticationManager
	{
		ClaimsPrincipal User { get; }
	}
}
