using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;

namespace IXSALIA.TMWeb.TMWebApi.Hubs.Workflow
{
	/// <summary>
	/// Hub of the workflow push: keeps the user id of each open connection, so a sender can skip users that have none.
	/// </summary>
	public class WorkflowHub : Hub
	{
		private static readonly ConcurrentDictionary<string, string> userIdsOfConnections = new ConcurrentDictionary<string, string>();

		/// <summary>
		/// Tells whether the user has at least one open connection to this hub.
		/// </summary>
		public static bool IsConnected(long userId)
		{
			return userIdsOfConnections.Values.Contains(userId.ToString());
		}

		public override Task OnConnected()
		{
			string userId = UserIdProvider.GetUserId(Context.User);

			// A connection without a signed-in user can be addressed by no user id.
			if (userId != null)
			{
				userIdsOfConnections[Context.ConnectionId] = userId;
			}

			return base.OnConnected();
		}

		public override Task OnDisconnected(bool stopCalled)
		{
			userIdsOfConnections.TryRemove(Context.ConnectionId, out _);
			return base.OnDisconnected(stopCalled);
		}
	}
}
