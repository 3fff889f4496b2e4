/*
 * Pairs a staff id with the subset of master data needed for leave calculation.
 */
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

namespace IXSALIA.TMWeb.TMWebModel.Staff
{
	public class StaffForLeaveCalculationDto
	{
		public StaffForLeaveCalculationDto()
		{
		}

		public long Id { get; set; }

		public StaffMasterDataForLeaveCalculationDto MasterData { get; set; }
	}
}
