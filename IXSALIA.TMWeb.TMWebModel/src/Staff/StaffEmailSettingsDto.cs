namespace IXSALIA.TMWeb.TMWebModel.Staff
{
	/// <summary>
	/// The login rule hangs on IsEmailOnlyInformative, not on the address.
	/// </summary>
	public class StaffEmailSettingsDto
	{
		public string Email { get; set; }

		/// <summary>
		/// Specifies, if emails should only be informative, meaning that it is not necessary to receive an email in order for a staff to login.
		/// </summary>
		public bool IsEmailOnlyInformative { get; set; }
		
		public StaffEmailSettingsDto()
		{
		}
	}
}
