/*
 * Groups the five master data sections under one staff id. The constructor sets nothing, so every
 * section stays null until assigned.
 */
namespace IXSALIA.TMWeb.TMWebModel.Staff.MasterData
{
	public class StaffMasterDataDto
	{
		public StaffMasterDataDto()
		{
		}

		public long StaffId { get; set; }

		public CommonStaffMasterDataDto Common { get; set; }
		public ContactDetailsStaffMasterDataDto ContactDetails { get; set; }
		public AccountingStaffMasterDataDto Accounting { get; set; }
		public LeaveStaffMasterDataDto Leave { get; set; }
		public MiscStaffMasterDataDto Misc { get; set; }
	}
}
