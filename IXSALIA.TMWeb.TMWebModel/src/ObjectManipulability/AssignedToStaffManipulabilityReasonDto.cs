using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.ObjectManipulability
{
    /// <summary>
    /// The object is assigned to a staff member.
    /// </summary>
    public class AssignedToStaffManipulabilityReasonDto : ManipulabilityReasonDto
    {
        public override ManipulabilityReasonType ManipulabilityReasonType => ManipulabilityReasonType.AssignedStaff;

        public StaffDto Staff { get; set; }

        public Date StartOfAssignment { get; set; }
    }
}
