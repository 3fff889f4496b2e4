/*
 * Binds one role to the staff scope over which its rights apply.
 */
using IXSALIA.TMWeb.TMWebModel.User.Role;

namespace IXSALIA.TMWeb.TMWebModel.User.Role.Assignment {
    public class RoleAssignmentDto {
        public RoleAssignmentDto() { }

        public RoleDto Role { get; set; }

        public StaffAccessRightDto StaffAccessRight { get; set; }
    }
}
