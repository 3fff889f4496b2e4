using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.Plus6Utils;
using IXSALIA.TMWeb.Plus6Utils.SyncManager;
using IXSALIA.TMWeb.Plus6Utils.SyncServiceModel;
using Microsoft.AspNet.SignalR.Hubs;

namespace IXSALIA.TMWeb.TMWebApi.Hubs.Plus6
{
	/// <summary>
	/// A sync service connected to the <see cref="Plus6SyncHub" />: a request is called on the service's client with a new
	/// request id, and the service answers it through the hub with that id.
	/// </summary>
	public class Plus6SyncServiceConnection : IPlus6SyncServiceConnection
	{
		private static readonly ConcurrentDictionary<Guid, TaskCompletionSource<object>> openRequests = new ConcurrentDictionary<Guid, TaskCompletionSource<object>>();

		private readonly IClientProxy client;

		public Plus6SyncServiceConnection(IClientProxy client)
		{
			this.client = client;
		}

		/// <summary>
		/// Completes the open request with the answer of the sync service; an id of no open request is ignored.
		/// </summary>
		public static void Answer(Guid requestId, object answer)
		{
			if (openRequests.TryGetValue(requestId, out TaskCompletionSource<object> request))
			{
				request.TrySetResult(answer);
			}
		}

		public async Task<Plus6SyncServiceStatusDto> GetStatusAsync(CancellationToken cancellationToken = default)
		{
			return (Plus6SyncServiceStatusDto)await RequestAsync(requestId => client.Invoke("GetStatus", requestId), cancellationToken);
		}

		public async Task<FullSyncResultType> PerformFullSyncAsync(TMWebToPlus6SyncDataDto syncData, CancellationToken cancellationToken = default)
		{
			return (FullSyncResultType)await RequestAsync(requestId => client.Invoke("PerformFullSync", requestId, syncData), cancellationToken);
		}

		private static async Task<object> RequestAsync(Func<Guid, Task> send, CancellationToken cancellationToken)
		{
			var requestId = Guid.NewGuid();
			var request = new TaskCompletionSource<object>();
			openRequests[requestId] = request;
			try
			{
				using (cancellationToken.Register(() => request.TrySetCanceled()))
				{
					await send(requestId);
					return await request.Task;
				}
			}
			finally
			{
				openRequests.TryRemove(requestId, out _);
			}
		}
	}
}
