/*
 * Holds the leave-related master data, currently only a handicap flag.
 */
namespace IXSALIA.TMWeb.TMWebModel.Staff.MasterData
{
	public class LeaveStaffMasterDataDto
	{
		public LeaveStaffMasterDataDto()
		{
		}

		public bool IsHandicapped { get; set; }
	}
}
