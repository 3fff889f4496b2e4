using IXSALIA.Library.Utils.Common;
using StaffEntity = IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.Staff;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff
{
    /// <summary>
    /// The staff number a staff member has in Lodas where it differs from the own one; null when none is set.
    /// </summary>
    public class LodasDeviantStaffNumberDto
    {
        public LodasDeviantStaffNumberDto()
        {
        }

        /// <summary>
        /// The deviant staff number of the entity must be loaded.
        /// </summary>
        public LodasDeviantStaffNumberDto(StaffEntity staffEntity)
        {
            CheckUtils.EnsureNotNull(staffEntity);

            StaffId = staffEntity.Id;
            DeviantStaffNumber = staffEntity.DeviantStaffNumber?.LodasStaffNumber;
        }

        public long StaffId { get; set; }
        public int? DeviantStaffNumber { get; set; }
    }
}
