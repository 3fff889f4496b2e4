using IXSALIA.Library.Utils.Common;
using StaffEntity = IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.Staff;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff
{
    /// <summary>
    /// The staff number a staff member has in Dalug where it differs from the own one; null when none is set.
    /// </summary>
    public class DalugDeviantStaffNumberDto
    {
        public DalugDeviantStaffNumberDto()
        {
        }

        /// <summary>
        /// The deviant staff number of the entity must be loaded.
        /// </summary>
        public DalugDeviantStaffNumberDto(StaffEntity staffEntity)
        {
            CheckUtils.EnsureNotNull(staffEntity);

            StaffId = staffEntity.Id;
            DeviantStaffNumber = staffEntity.DeviantStaffNumber?.DalugStaffNumber;
        }

        public long StaffId { get; set; }
        public int? DeviantStaffNumber { get; set; }
    }
}
