using IXSALIA.Library.Utils.Common;
using StaffEntity = IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.Staff;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff
{
    /// <summary>
    /// The staff number a staff member has in Lexware where it differs from the own one; null when none is set.
    /// </summary>
    public class LexwareDeviantStaffNumberDto
    {
        public LexwareDeviantStaffNumberDto()
        {
        }

        /// <summary>
        /// The deviant staff number of the entity must be loaded.
        /// </summary>
        public LexwareDeviantStaffNumberDto(StaffEntity staffEntity)
        {
            CheckUtils.EnsureNotNull(staffEntity);

            StaffId = staffEntity.Id;
            DeviantStaffNumber = staffEntity.DeviantStaffNumber?.LexwareStaffNumber;
        }

        public long StaffId { get; set; }
        public string DeviantStaffNumber { get; set; }
    }
}
