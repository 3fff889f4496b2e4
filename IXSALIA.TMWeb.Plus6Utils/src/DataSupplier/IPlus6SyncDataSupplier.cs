using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.Plus6Utils.SyncServiceModel;

namespace IXSALIA.TMWeb.Plus6Utils.DataSupplier
{
	/// <summary>
	/// interface for supplication of all data needed to fulfill plus6 sync
	/// </summary>
	public interface IPlus6SyncDataSupplier
	{
		/// <summary>
		/// can be called to get all necessary data to perform a plus6 sync
		/// </summary>
		/// <param name="cancellationToken">token to cancel the data fetching process</param>
		/// <returns>asynchronous action result</returns>
		Task<TMWebToPlus6SyncDataDto> GetTMWebToPlus6SyncDataAsync(CancellationToken cancellationToken = default);

		/// <summary>
		/// gets relevant staff for sync
		/// </summary>
		/// <param name="cancellationToken">token to cancel the data fetching process</param>
		/// <returns>enumerable of staff</returns>
		Task<IEnumerable<StaffDto>> GetRelevantStaffForSyncAsync(CancellationToken cancellationToken = default);

		/// <summary>
		/// gets staff data to be sent to plus6 from staff entity supplied as parameter
		/// </summary>
		/// <param name="staff">staff entity to get data to be sent to plus6</param>
		/// <returns>Plus6 sync staff data</returns>
		StaffDataPlus6SyncServiceDto GetStaffDataToSync(StaffDto staff);

		/// <summary>
		/// gets staff data to be sent to plus6 from staff entities supplied as parameter
		/// </summary>
		/// <param name="relevantStaffForSync">staff entities to get data to be sent to plus6</param>
		/// <returns>Plus6 sync staff data</returns>
		IEnumerable<StaffDataPlus6SyncServiceDto> GetStaffDataToSync(IEnumerable<StaffDto> relevantStaffForSync);

		/// <summary>
		/// gets staff info data to be sync to plus6 from given staff
		/// </summary>
		/// <param name="staff">staff for data to be synced</param>
		/// <param name="cancellationToken">token to cancel the data fetching process</param>
		/// <returns>info data to sync to plus</returns>
		Task<StaffInfoPlus6SyncServiceDto> GetStaffInfoDataToSyncAsync(StaffDto staff, CancellationToken cancellationToken = default);

		/// <summary>
		/// gets staff info data to be sync to plus6 from given staffs
		/// </summary>
		/// <param name="relevantStaffForSync">staffs for data to be synced</param>
		/// <param name="cancellationToken">token to cancel the data fetching process</param>
		/// <returns>list of info data to sync to plus</returns>
		Task<IEnumerable<StaffInfoPlus6SyncServiceDto>> GetStaffInfoDataToSyncAsync(IEnumerable<StaffDto> relevantStaffForSync, CancellationToken cancellationToken = default);

		/// <summary>
		/// gets staff time balance data to be sync to plus6 from staff that is given as staffId
		/// </summary>
		/// <param name="staffId">staff id to sync data for</param>
		/// <param name="cancellationToken">token to cancel the data fetching process</param>
		/// <returns>time balance data to sync to plus</returns>
		Task<StaffTimeBalancePlus6SyncServiceDto> GetStaffTimeBalanceDataAsync(long staffId, CancellationToken cancellationToken = default);

		/// <summary>
		/// gets staff time balance data to be sync to plus6 from staffs that are given as staffIds
		/// </summary>
		/// <param name="staffIds">staff ids to sync data for</param>
		/// <param name="cancellationToken">token to cancel the data fetching process</param>
		/// <returns>list of time balance data to sync to plus</returns>
		Task<IEnumerable<StaffTimeBalancePlus6SyncServiceDto>> GetStaffTimeBalanceDataAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);
	}
}
