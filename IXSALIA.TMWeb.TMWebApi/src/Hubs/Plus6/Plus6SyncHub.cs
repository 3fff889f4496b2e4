using Microsoft.AspNet.SignalR;

namespace IXSALIA.TMWeb.TMWebApi.Hubs.Plus6
{
	/// <summary>
	/// Hub the Plus6 sync services connect to; staff information is pushed to all of them.
	/// </summary>
	public class Plus6SyncHub : Hub
	{
	}
}
