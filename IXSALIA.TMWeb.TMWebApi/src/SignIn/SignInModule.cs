using System;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Web;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebEntityModel;
using Claim = System.Security.Claims.Claim;

namespace IXSALIA.TMWeb.TMWebApi.SignIn
{
	/// <summary>
	/// Stand-in of the sign-in service: a request that names an existing user by the cookie <see cref="CookieName"/>
	/// (its value is the user name) is signed in as that user, with the claims the program reads (user id, user name,
	/// security stamp). A request that names no user or an unknown user stays anonymous.
	/// </summary>
	public class SignInModule : IHttpModule
	{
		public const string CookieName = "ApplicationCookie";

		public const string AuthenticationType = "ApplicationCookie";

		public const string SecurityStampClaimType = "AspNet.Identity.SecurityStamp";

		private static readonly ILogger logger = LoggingFactory.CreateLogger<SignInModule>();

		public void Init(HttpApplication application)
		{
			application.AuthenticateRequest += (sender, e) => Authenticate(application.Context);
		}

		public void Authenticate(HttpContext context)
		{
			string cookieValue = context.Request.Cookies[CookieName]?.Value;

			if (string.IsNullOrEmpty(cookieValue))
			{
				return;
			}

			string userName = Uri.UnescapeDataString(cookieValue);

			using (var entities = new TMWebEntities())
			{
				var user = entities.User.AsNoTracking()
					.Where(entity => entity.UserName == userName)
					.Select(entity => new { entity.Id, entity.UserName, entity.SecurityStamp })
					.SingleOrDefault();

				if (user == null)
				{
					logger.Debug($"request names user {userName}, who does not exist; it stays anonymous");
					return;
				}

				var identity = new ClaimsIdentity(AuthenticationType, ClaimTypes.Name, ClaimTypes.Role);
				identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, user.Id.ToString(CultureInfo.InvariantCulture)));
				identity.AddClaim(new Claim(ClaimTypes.Name, user.UserName));

				if (user.SecurityStamp != null)
				{
					identity.AddClaim(new Claim(SecurityStampClaimType, user.SecurityStamp));
				}

				var principal = new ClaimsPrincipal(identity);
				context.User = principal;
				Thread.CurrentPrincipal = principal;
			}
		}

		public void Dispose()
		{
		}
	}
}
