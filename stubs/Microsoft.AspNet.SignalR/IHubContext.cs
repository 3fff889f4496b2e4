// Stands in for Microsoft.AspNet.SignalR.IHubContext and Hubs.IHubConnectionContext<T> (SignalR 2 server, not served):
// the clients of one hub, all of them or those of one user; a method called on them (dynamic) is sent to each.
using Microsoft.AspNet.SignalR.Hubs;

namespace Microsoft.AspNet.SignalR
{
	public interface IHubContext
	{
		IHubConnectionContext<dynamic> Clients { get; }
	}
}

namespace Microsoft.AspNet.SignalR.Hubs
{
	public interface IHubConnectionContext<T>
	{
		T All { get; }

		T User(string userId);
	}
}
