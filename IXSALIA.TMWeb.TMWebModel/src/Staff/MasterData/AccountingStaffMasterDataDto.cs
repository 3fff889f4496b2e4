/*
 * Holds the payroll-related part of a staff's master data, covering family, bank, insurance and
 * denomination details. The values are plain strings, except the optional number of children.
 */
namespace IXSALIA.TMWeb.TMWebModel.Staff.MasterData
{
	public class AccountingStaffMasterDataDto
	{
		public AccountingStaffMasterDataDto()
		{
		}

		public string MaritalStatus { get; set; }
		public int? AmountOfChildren { get; set; }
		public string Citizenship { get; set; }
		public string ReligiousDenomination { get; set; }
		public string IBAN { get; set; }
		public string BIC { get; set; }
		public string Bank { get; set; }
		public string Depositor { get; set; }
		public string HealthInsuranceCompany { get; set; }
		public string HealthInsuranceNumber { get; set; }
		public string NationalInsuranceNumber { get; set; }
	}
}
