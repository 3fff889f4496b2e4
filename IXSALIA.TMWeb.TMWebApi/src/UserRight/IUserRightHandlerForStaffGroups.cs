using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;

namespace IXSALIA.TMWeb.TMWebApi.UserRight
{
	/// <summary>
	/// Resolves a user right granted on staff groups to the staff groups and staff it reaches (given by the staff grouping module).
	/// </summary>
	public interface IUserRightHandlerForStaffGroups
	{
		IEnumerable<MinimumStaffGroupDto> GetAccessableStaffGroups(IEnumerable<long> explicitlyAccessableStaffGroupIds);

		Task<IEnumerable<StaffDto>> GetAccessableStaffAsync(IEnumerable<long> explicitlyAccessableStaffGroupIds, bool? staffActivity, CancellationToken cancellationToken = default);
	}
}
