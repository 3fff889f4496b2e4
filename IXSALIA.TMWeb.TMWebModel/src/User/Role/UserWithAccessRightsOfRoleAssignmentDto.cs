/*
 * Flattened view of a user's role-assignment scopes: one flag per scope type, plus the staff group
 * ids for the staff-group scope.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.User.Role
{
    public class UserWithAccessRightsOfRoleAssignmentDto
    {
        public UserWithAccessRightsOfRoleAssignmentDto()
        {
        }

        public UserDto User { get; set; }
        public bool HasAccessRightForAllStaff { get; set; }
        public bool HasAccessRightForOwnStaff { get; set; }
        public bool HasAccessRightForStaffOfStaffGroup { get; set; }
        public IEnumerable<long> StaffGroupIds { get; set; }
    }
}
