using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IXSALIA.TMWeb.Plus6Utils;
using IXSALIA.TMWeb.Plus6Utils.SyncManager;
using IXSALIA.TMWeb.Plus6Utils.SyncServiceModel;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using IDependencyResolver = IXSALIA.TMWeb.TMWebDependencyResolving.IDependencyResolver;

namespace IXSALIA.TMWeb.TMWebApi.Hubs.Plus6
{
	/// <summary>
	/// Hub the Plus6 sync services connect to; staff information is pushed to all of them. Each open connection is a sync
	/// service connection of the sync manager; the services deliver their bookings and answer the manager's requests here.
	/// </summary>
	public class Plus6SyncHub : Hub
	{
		private static readonly ConcurrentDictionary<string, Plus6SyncServiceConnection> syncServiceConnections = new ConcurrentDictionary<string, Plus6SyncServiceConnection>();

		public override Task OnConnected()
		{
			// taken as object, then as IClientProxy: the web application binds no dynamic calls
			object client = GlobalHost.ConnectionManager.GetHubContext<Plus6SyncHub>().Clients.Client(Context.ConnectionId);
			var syncServiceConnection = new Plus6SyncServiceConnection((IClientProxy)client);
			syncServiceConnections[Context.ConnectionId] = syncServiceConnection;
			using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
			{
				dependencyResolver.Resolve<IPlus6SyncServiceConnectionHandler>().AddSyncServiceConnection(syncServiceConnection);
			}

			return base.OnConnected();
		}

		public override Task OnDisconnected(bool stopCalled)
		{
			if (syncServiceConnections.TryRemove(Context.ConnectionId, out Plus6SyncServiceConnection syncServiceConnection))
			{
				using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
				{
					dependencyResolver.Resolve<IPlus6SyncServiceConnectionHandler>().RemoveSyncServiceConnection(syncServiceConnection);
				}
			}

			return base.OnDisconnected(stopCalled);
		}

		/// <summary>
		/// Hands the bookings the sync service has taken from the Plus6 terminals to the booking import.
		/// </summary>
		public async Task ReceiveTimeBookingsAsync(IEnumerable<TimeBookingPlus6SyncServiceDto> timeBookings)
		{
			using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
			{
				await dependencyResolver.Resolve<IReceiveTimeBookingCore>().ProcessReceivedTimeBookingsFromPlus6Async(timeBookings.Select(timeBooking => timeBooking.ToPlus6TimeBooking()));
			}
		}

		/// <summary>
		/// The sync service's answer to the status request with the id.
		/// </summary>
		public void ReportStatus(Guid requestId, Plus6SyncServiceStatusDto status)
		{
			Plus6SyncServiceConnection.Answer(requestId, status);
		}

		/// <summary>
		/// The sync service's answer to the full sync request with the id.
		/// </summary>
		public void ReportFullSyncResult(Guid requestId, FullSyncResultType fullSyncResult)
		{
			Plus6SyncServiceConnection.Answer(requestId, fullSyncResult);
		}
	}
}
