using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Plus6Utils.SyncManager
{
	/// <summary>
	/// keeps track of the plus6 sync services connected to this TMWeb instance
	/// </summary>
	public interface IPlus6SyncServiceConnectionHandler
	{
		/// <summary>
		/// adds a sync service that has connected
		/// </summary>
		/// <param name="plus6SyncServiceConnection">connection of the sync service</param>
		void AddSyncServiceConnection(IPlus6SyncServiceConnection plus6SyncServiceConnection);

		/// <summary>
		/// removes a sync service that has disconnected
		/// </summary>
		/// <param name="plus6SyncServiceConnection">connection of the sync service</param>
		void RemoveSyncServiceConnection(IPlus6SyncServiceConnection plus6SyncServiceConnection);

		/// <summary>
		/// asks every connected sync service for its status; a service that does not answer in time
		/// or fails is reported as not responding
		/// </summary>
		/// <param name="cancellationToken">token to cancel the requests</param>
		/// <returns>one status per connected sync service</returns>
		Task<IEnumerable<Plus6SyncServiceStatusDto>> GetStatusOfConnectedSyncServicesAsync(CancellationToken cancellationToken = default);
	}
}
