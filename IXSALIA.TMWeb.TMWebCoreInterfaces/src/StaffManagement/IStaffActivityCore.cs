/*
 * Declares setting a staff member's activity flag and reading it back. Implementers are observable
 * for single StaffChangedEvent values rather than batches.
 */
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.Activity;

using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement
{
	public interface IStaffActivityCore : ITMWebObservable<StaffChangedEvent>
	{
		Task<SetStaffActivityResultDto> SetStaffActivityAsync(long staffId, bool staffActivity,
			CancellationToken cancellationToken = default);

		Task<bool> IsStaffActiveAsync(
			long staffId,
			CancellationToken cancellationToken = default(CancellationToken));
	}
}
