/*
 * User with role assignments, an optional staff id and license settings. Roles is derived on every
 * read from the assignments and is empty, not null, when RoleAssignments is null.
 */
using IXSALIA.TMWeb.TMWebModel.User.License;
using IXSALIA.TMWeb.TMWebModel.User.Role;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.User {
    public class UserWithRolesAndStaffId : UserDto {
        public UserWithRolesAndStaffId() { }

        public IEnumerable<RoleAssignmentDto> RoleAssignments { get; set; }

        public IEnumerable<RoleDto> Roles => RoleAssignments?.Select(x => x.Role).ToList() ?? Enumerable.Empty<RoleDto>();

        public long? StaffId { get; set; }

        public UserLicenseSettingsDto LicenseSettings { get; set; }
    }
}
