using System.Globalization;
using System.Security.Claims;
using System.Security.Principal;
using System.Web.Http;
using IXSALIA.TMWeb.TMWebException.User;

namespace IXSALIA.TMWeb.TMWebApi.Controllers
{
	/// <summary>
	/// Base of the program's controllers: gives the signed-in user of the request.
	/// </summary>
	public abstract class TMWebBaseController : ApiController
	{
		/// <summary>
		/// The id of the signed-in user; a request without one is refused with <see cref="UserIsNotAuthorizedException"/>.
		/// </summary>
		protected internal long GetUserId()
		{
			return GetIdOfUser(User) ?? throw new UserIsNotAuthorizedException();
		}

		/// <summary>
		/// The user id the sign-in puts into the name identifier claim of an authenticated principal, or null.
		/// </summary>
		internal static long? GetIdOfUser(IPrincipal principal)
		{
			string userId = principal?.Identity?.IsAuthenticated == true ? (principal as ClaimsPrincipal)?.FindFirst(ClaimTypes.NameIdentifier)?.Value : null;

			return long.TryParse(userId, NumberStyles.Integer, CultureInfo.InvariantCulture, out long id) ? id : (long?)null;
		}
	}
}
