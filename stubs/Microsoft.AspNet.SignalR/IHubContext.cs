// Stands in for Microsoft.AspNet.SignalR.IHubContext, Hubs.IHubConnectionContext<T> and Hubs.IClientProxy (SignalR 2 server,
// not served): the clients of one hub, all of them, those of one user or one connection; a method called on them (dynamic, or
// by name with Invoke) is sent to each.
using System.Threading.Tasks;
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

		T Client(string connectionId);
	}

	public interface IClientProxy
	{
		Task Invoke(string method, params object[] args);
	}
}
