using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.ObjectManipulability
{
    /// <summary>
    /// The object lies in the closed time account range of a staff member.
    /// </summary>
    public class TimeAccountOfStaffIsClosedManipulabilityReasonDto : ManipulabilityReasonDto
    {
        public override ManipulabilityReasonType ManipulabilityReasonType => ManipulabilityReasonType.TimeAccountOfStaffIsClosed;

        public StaffDto Staff { get; set; }

        /// <summary>
        /// Last day of the closed time account range.
        /// </summary>
        public Date ClosingDate { get; set; }
    }
}
