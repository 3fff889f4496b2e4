// Stands in for Microsoft.AspNet.SignalR.IUserIdProvider, IRequest and PrincipalUserIdProvider (SignalR 2 server, not
// served): the user id a connection is addressed by with Clients.User(userId); by default the principal's name.
using System.Security.Principal;

namespace Microsoft.AspNet.SignalR
{
	public interface IUserIdProvider
	{
		string GetUserId(IRequest request);
	}

	public interface IRequest
	{
		IPrincipal User { get; }
	}

	public class PrincipalUserIdProvider : IUserIdProvider
	{
		public string GetUserId(IRequest request)
		{
			return request.User?.Identity?.Name;
		}
	}
}
