using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.Plus6Utils.Plus6SyncInfo;

namespace IXSALIA.TMWeb.Plus6Utils.SyncManager
{
	/// <summary>
	/// interface for supplication of all available sync methods
	/// </summary>
	public interface IPlus6SyncManager
	{
		/// <summary>
		/// tells you whether plus6 sync is enabled
		/// </summary>
		/// <returns>true if plus6 sync is enabled / false otherwise</returns>
		bool IsPlus6SyncEnabled();

		/// <summary>
		/// checks whether plus6 sync is enabled, if not, an exeption is thrown
		/// </summary>
		/// <exception cref="Plus6SyncServiceIsNotEnabledException">thrown if plus6 sync is not enabled</exception>
		void CheckIsPlus6SyncEnabled();

		/// <summary>
		/// tells you whether any sync service is connected
		/// </summary>
		/// <returns>true if any sync service is connected / false otherwise</returns>
		bool IsAnySyncServiceConnected();

		/// <summary>
		/// checks whether any sync service is connected, if not, an exeption is thrown
		/// </summary>
		/// <exception cref="NoSyncServiceIsConnectedException">thrown if this instance has no connected sync service</exception>
		void CheckIsAnySyncServiceConnected();

        /// <summary>
        /// calls full sync in every sync service connected to this TMWeb instance
        /// </summary>
        /// <param name="cancellationToken">token to cancel the sync</param>
        /// <returns>asynchronous task</returns>
        /// <exception cref="Plus6SyncServiceIsNotEnabledException">thrown if plus6 sync is not enabled</exception>
        /// <exception cref="NoSyncServiceIsConnectedException">thrown if this instance has no connected sync service</exception>
        Task InitiateFullSyncAsync(CancellationToken cancellationToken = default);

		/// <summary>
		/// delivers current info of sync service <br></br>
		/// should be preferred over detailed methods if multiple informations are required or in doubt
		/// </summary>
		/// <returns>current sync service info in a dto</returns>
		/// <exception cref="Plus6SyncServiceIsNotEnabledException">thrown if plus6 sync is not enabled</exception>
		/// <exception cref="NoSyncServiceIsConnectedException">thrown if this instance has no connected sync service</exception>
		Plus6SyncInfoDto GetSyncServiceInfo();
	}
}
