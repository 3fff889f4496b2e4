/*
 * Holds the first and last calculated working day of one staff member as nullable dates. The
 * three-argument constructor chains to the staffId constructor before setting both dates.
 */
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeBalance {
	public class EarliestAndLatestCalculatedWorkingDayDto {
		public EarliestAndLatestCalculatedWorkingDayDto() {
		}

		public EarliestAndLatestCalculatedWorkingDayDto(long staffId) {
			this.StaffId = staffId;
		}

		public EarliestAndLatestCalculatedWorkingDayDto(long staffId, Date earliestCalculatedWorkingDay, Date latestCalculatedWorkingDay) : this(staffId) {
			this.EarliestCalculatedWorkingDay = earliestCalculatedWorkingDay;
			this.LatestCalculatedWorkingDay = latestCalculatedWorkingDay;
		}
		
    	public long StaffId { get; set; }

	    public Date? EarliestCalculatedWorkingDay { get; set; }

	    public Date? LatestCalculatedWorkingDay { get; set; }
	    
	    /// <summary>
	    /// Only the earliest date is checked, so a LatestCalculatedWorkingDay set on its own still
	    /// gives false.
	    /// </summary>
	    public bool IsAnyWorkingDayOfStaffCalculated => EarliestCalculatedWorkingDay.HasValue;
    }
}
