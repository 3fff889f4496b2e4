/*
 * Request to assign the role with RoleId for a given staff scope.
 */
namespace IXSALIA.TMWeb.TMWebModel.User.Role.Assignment
{
    public class SetRoleAssignmentDto
    {
        public SetRoleAssignmentDto()
        {
        }

        public long RoleId { get; set; }
        public StaffAccessRightDto StaffAccessRight { get; set; }
    }
}
