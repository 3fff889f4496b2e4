/*
 * Holds two user counts: users with a role assignment for their own staff, and users with one that
 * is not.
 */
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;

namespace IXSALIA.TMWeb.TMWebModel.User.Role.Assignment
{
    public class RoleAssignmentStatisticsDto
    {
        public RoleAssignmentStatisticsDto()
        {
        }

        public int UsersWithRoleAssignmentForOwnStaff { get; set; }
        public int UsersWithRoleAssignmentNotForOwnStaff { get; set; }
    }
}
