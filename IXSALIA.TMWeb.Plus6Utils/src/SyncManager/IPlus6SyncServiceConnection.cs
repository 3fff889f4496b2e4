using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.Plus6Utils.SyncServiceModel;

namespace IXSALIA.TMWeb.Plus6Utils.SyncManager
{
	/// <summary>
	/// one plus6 sync service connected to this TMWeb instance, as the plus6 sync hub sees it
	/// </summary>
	public interface IPlus6SyncServiceConnection
	{
		/// <summary>
		/// asks the sync service for its current status
		/// </summary>
		/// <param name="cancellationToken">token to cancel the request</param>
		/// <returns>status as reported by the sync service</returns>
		Task<Plus6SyncServiceStatusDto> GetStatusAsync(CancellationToken cancellationToken = default);

		/// <summary>
		/// hands all data of a full sync to the sync service
		/// </summary>
		/// <param name="syncData">data to sync into plus6</param>
		/// <param name="cancellationToken">token to cancel the sync</param>
		/// <returns>result of the full sync as reported by the sync service</returns>
		Task<FullSyncResultType> PerformFullSyncAsync(TMWebToPlus6SyncDataDto syncData, CancellationToken cancellationToken = default);
	}
}
