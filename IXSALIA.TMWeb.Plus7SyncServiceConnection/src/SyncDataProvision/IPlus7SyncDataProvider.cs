/*
 * Contract for asynchronously assembling the staff information sync DTO of one staff member, by
 * id.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Plus7.Model.Dto.StaffInfo;

namespace IXSALIA.TMWeb.Plus7SyncServiceConnection.SyncDataProvision
{
	public interface IPlus7SyncDataProvider
	{
		Task<StaffInfoSyncDto> GetStaffInfoAsync(long staffId, CancellationToken cancellationToken = default);
	}
}
