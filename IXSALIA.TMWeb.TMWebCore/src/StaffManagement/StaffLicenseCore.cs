/*
 * Exposes license settings per staff by mapping them onto the license settings of the user linked
 * to that staff, through IUserLicenseCore. Reading settings for a staff without a linked user
 * yields a settings object with app and workflow access both off. Editing settings for such a
 * staff throws StaffHasNoAssignedUserException. The link is found through
 * IStaffCore.GetUserIdOfStaffIdAsync, where a returned id of 0 counts as no user.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.User;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Staff.License;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.StaffManagement
{
	public class StaffLicenseCore : IStaffLicenseCore
	{
		private readonly IUserLicenseCore userLicenseCore;
		private readonly IStaffCore staffCore;

		public StaffLicenseCore(IUserLicenseCore userLicenseCore, IStaffCore staffCore)
		{
			this.userLicenseCore = userLicenseCore;
			this.staffCore = staffCore;
		}

		public async Task<StaffLicenseSettingsDto> GetStaffLicenseSettingsAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			long? assignedUserId = await GetAssignedUserOfStaffAsNullableLongAsync(staffId, cancellationToken);
			if (!assignedUserId.HasValue)
			{
				return new StaffLicenseSettingsDto()
				{
					StaffId = staffId,
					IsAllowedToUseApp = false,
					IsAllowedToUseWorkflow = false
				};
			}

			var userSettings = await userLicenseCore.GetUserLicenseSettingsAsync(assignedUserId.Value, cancellationToken);
			return userSettings.ToStaffLicenseSettingsDto(staffId);
		}

		public async Task<StaffLicenseSettingsDto> EditStaffLicenseSettingsAsync(StaffLicenseSettingsDto staffLicenseSettings, CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(staffLicenseSettings);
			long assignedUserId = await GetAssignedUserOfStaffAsync(staffLicenseSettings.StaffId, cancellationToken);

			// The staff id inside the settings only selects the user. The user core receives
			// settings keyed by user id, and its result is mapped back to the staff id the caller
			// gave.
			var userLicenseSettings = staffLicenseSettings.ToUserLicenseSettingsDto(assignedUserId);
			var editedUserLicenseSettings = await userLicenseCore.EditUserLicenseSettingsAsync(userLicenseSettings, cancellationToken);

			return editedUserLicenseSettings.ToStaffLicenseSettingsDto(staffLicenseSettings.StaffId);
		}

		private async Task<long> GetAssignedUserOfStaffAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			long? assignedUserId = await GetAssignedUserOfStaffAsNullableLongAsync(staffId, cancellationToken);
			if (!assignedUserId.HasValue)
			{
				throw new StaffHasNoAssignedUserException(staffId);
			}

			return assignedUserId.Value;
		}

		/// <summary>
		/// Example: if GetUserIdOfStaffIdAsync returns 40 for staff 12, this gives 40. If it
		/// returns 0, this gives null, so the Get path returns the all-false defaults and the Edit
		/// path throws.
		/// </summary>
		private async Task<long?> GetAssignedUserOfStaffAsNullableLongAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			long iUserForStaff = await staffCore.GetUserIdOfStaffIdAsync(staffId, cancellationToken);
			if (iUserForStaff == 0)
			{
				return null;
			}

			return iUserForStaff;
		}
	}
}
