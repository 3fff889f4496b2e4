/*
 * Template keyed by its type, holding the same rights, special flag and staff-scope type fields
 * that RoleDto has.
 */
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using IXSALIA.TMWeb.TMWebModel.User.Role.Template;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.User.Role.Template {
    public class RoleTemplateDto {
        public RoleTemplateDto() { }

        public RoleTemplateType Type { get; set; }

        public IEnumerable<UserRightType> Rights { get; set; }

        public bool IsSpecial { get; set; }

        public StaffAccessRightType UsableAccessRightType { get; set; }
    }
}
