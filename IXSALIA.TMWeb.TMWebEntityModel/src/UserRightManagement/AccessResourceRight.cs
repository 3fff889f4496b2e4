using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;

namespace IXSALIA.TMWeb.TMWebEntityModel.UserRightManagement
{
    /// <summary>
    /// The staff a role assignment gives access to. Its key is the key of the
    /// <see cref="RoleUserAssignment"/> it belongs to, and it is deleted with it.
    /// </summary>
    public class AccessResourceRight
    {
        [Key]
        public long Id { get; set; }

        public virtual RoleUserAssignment RoleUserAssignment { get; set; }

        public StaffAccessRightType AccessRightType { get; set; }

        /// <summary>
        /// The staff groups whose staff is accessible; only used with
        /// <see cref="StaffAccessRightType.StaffOfStaffGroups"/>.
        /// </summary>
        public virtual IList<StaffGroup> AccessForStaffOfStaffGroups { get; set; }
    }
}
