/*
 * Summarizes one staff's time account with an optional closing date and its last calculated
 * balance.
 */
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccount
{
	public class TimeAccountOverviewDto
	{
		public TimeAccountOverviewDto()
		{
		}

		public StaffDto Staff { get; set; }

		public Date? ClosingDate { get; set; }

		public LastCalculatedBalanceOfTimeAccountDto LastCalculatedBalance { get; set; }
	}
}
