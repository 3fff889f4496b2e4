using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;

namespace IXSALIA.TMWeb.TMWebModel.Leave
{
    /// <summary>
    /// The first and the last year with leave information of a staff member.
    /// </summary>
    public class EarliestAndLatestCalculatedLeaveOfStaffDto
    {
        public long StaffId { get; set; }

        public Eq3Year EarliestYear { get; set; }

        public Eq3Year LatestYear { get; set; }
    }
}
