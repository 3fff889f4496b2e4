using IXSALIA.TMWeb.TMWebModel.Staff.License;

namespace IXSALIA.TMWeb.TMWebModel.Staff.MasterData
{
	/// <summary>
	/// Represents a staff with the master data and the staff license settings.
	/// </summary>
	public class StaffWithMasterDataDto
	{
		/// <summary>
		/// Bundles identity, master data and license settings for a single staff member.
		/// </summary>
		public StaffWithMasterDataDto()
		{
		}

		public long Id { get; set; }
		public long? UserId { get; set; }
		public bool IsActive { get; set; }
		public StaffMasterDataDto MasterData { get; set; }
		public StaffLicenseSettingsDto LicenseSettings { get; set; }
	}
}
