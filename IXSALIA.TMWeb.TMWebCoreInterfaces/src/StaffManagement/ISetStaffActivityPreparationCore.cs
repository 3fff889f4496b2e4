/*
 * Declares one async step, keyed by staff id, that returns a
 * PreparationForSettingStaffActivityResultDto for deactivating that staff member.
 */
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.Staff.Activity;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement
{
	public interface ISetStaffActivityPreparationCore
	{
		Task<PreparationForSettingStaffActivityResultDto> PrepareStaffDeactivationAsync(
			long staffId,
			CancellationToken cancellationToken = default);
	}
}
