using IXSALIA.TMWeb.TMWebModel.User.License;

namespace IXSALIA.TMWeb.TMWebModel.Staff.License
{
	public class StaffLicenseSettingsDto
	{
		public StaffLicenseSettingsDto()
		{
		}

		public long StaffId { get; set; }

		/// <summary>
		/// Specifies one aspect about which products are licensed for a staff.
		/// </summary>
		public bool IsAllowedToUseApp { get; set; }

		/// <summary>
		/// Specifies one aspect about which products are licensed for a staff.
		/// </summary>
		public bool IsAllowedToUseWorkflow { get; set; }
		
		/// <summary>
		/// The target user id comes from the caller; StaffId is not carried over.
		/// </summary>
		public UserLicenseSettingsDto ToUserLicenseSettingsDto(long userId)
		{
			return new UserLicenseSettingsDto()
			{
				UserId = userId,
				IsAllowedToUseApp = IsAllowedToUseApp,
				IsAllowedToUseWorkflow = IsAllowedToUseWorkflow
			};
		}
	}
}
