using System.Security.Claims;
using System.Security.Principal;
using Microsoft.AspNet.SignalR;

namespace IXSALIA.TMWeb.TMWebApi.Hubs
{
	/// <summary>
	/// Names the user of a hub connection by the user id (the name identifier claim of the signed-in user), so
	/// <c>Clients.User(userId.ToString())</c> reaches that user's connections; a connection without a signed-in user has none.
	/// </summary>
	public class UserIdProvider : IUserIdProvider
	{
		public string GetUserId(IRequest request)
		{
			return GetUserId(request.User);
		}

		public static string GetUserId(IPrincipal user)
		{
			return (user as ClaimsPrincipal)?.FindFirst(ClaimTypes.NameIdentifier)?.Value;
		}
	}
}
