namespace IXSALIA.TMWeb.TMWebModel.Staff.MasterData
{
	public class ContactDetailsStaffMasterDataDto
	{
		public ContactDetailsStaffMasterDataDto()
		{
		}

		/// <summary>
		/// The address is held as separate free-text parts.
		/// </summary>
		public string Street { get; set; }
		public string HouseNumber { get; set; }
		public string PostalCode { get; set; }
		public string Town { get; set; }
		public string State { get; set; }
		public string Country { get; set; }
		public string Email { get; set; }

		/// <summary>
		/// Specifies, if emails should only be informative, meaning that it is not necessary to receive an email in order for a staff to login.
		/// </summary>
		public bool IsEmailOnlyInformative { get; set; }
		
		public string TelephoneNumber { get; set; }
		public string MobilePhoneNumber { get; set; }
	}
}
