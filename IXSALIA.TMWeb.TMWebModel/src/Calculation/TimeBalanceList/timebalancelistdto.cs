/*
 * Pairs a staff member with the month of a time balance list; the constructor stores both without
 * null checks.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList
{
	public class TimeBalanceListDto
	{
		public TimeBalanceListDto()
		{}

		public TimeBalanceListDto(StaffDto staff, MonthOfTimeBalanceListDto monthOfTimeBalanceList)
		{
			this.Staff = staff;
			this.Month = monthOfTimeBalanceList;
		}

		public MonthOfTimeBalanceListDto Month { get; set; }
		public StaffDto Staff { get; set; }
	}
}
