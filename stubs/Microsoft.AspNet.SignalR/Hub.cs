// Stands in for Microsoft.AspNet.SignalR.Hub, IHub and HubCallerContext (SignalR 2 server, not served): a hub learns of
// each connection (OnConnected / OnDisconnected) with the connection id and the connecting user in its Context.
using System.Security.Principal;
using System.Threading.Tasks;

namespace Microsoft.AspNet.SignalR.Hubs
{
	public interface IHub
	{
		HubCallerContext Context { get; set; }

		Task OnConnected();

		Task OnDisconnected(bool stopCalled);
	}

	public class HubCallerContext
	{
		public HubCallerContext(IPrincipal user, string connectionId)
		{
			User = user;
			ConnectionId = connectionId;
		}

		public string ConnectionId { get; }

		public IPrincipal User { get; }
	}
}

namespace Microsoft.AspNet.SignalR
{
	using Microsoft.AspNet.SignalR.Hubs;

	public abstract class Hub : IHub
	{
		public HubCallerContext Context { get; set; }

		public virtual Task OnConnected()
		{
			return Task.CompletedTask;
		}

		public virtual Task OnDisconnected(bool stopCalled)
		{
			return Task.CompletedTask;
		}
	}
}
