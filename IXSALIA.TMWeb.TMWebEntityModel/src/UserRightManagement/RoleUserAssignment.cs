using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.User.Role;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;

namespace IXSALIA.TMWeb.TMWebEntityModel.UserRightManagement
{
    /// <summary>
    /// Assigns a role to a user, optionally restricted by an access resource right that shares
    /// this row's key.
    /// </summary>
    public class RoleUserAssignment
    {
        [Key]
        public long Id { get; set; }

        public long RoleId { get; set; }

        [ForeignKey(nameof(RoleId))]
        public virtual Role Role { get; set; }

        public long UserId { get; set; }

        [ForeignKey(nameof(UserId))]
        public virtual User User { get; set; }

        public virtual AccessResourceRight AccessResourceRight { get; set; }

        /// <summary>
        /// Needs the user and the access resource right with its staff groups loaded.
        /// </summary>
        public UserWithAccessRightsOfRoleAssignmentDto ToUserWithAccessRightsOfRoleAssignmentDto()
        {
            var accessRightType = AccessResourceRight?.AccessRightType;

            return new UserWithAccessRightsOfRoleAssignmentDto
            {
                User = User?.ToUserDto(),
                HasAccessRightForAllStaff = accessRightType == StaffAccessRightType.AllStaff,
                HasAccessRightForOwnStaff = accessRightType == StaffAccessRightType.OwnStaff,
                HasAccessRightForStaffOfStaffGroup = accessRightType == StaffAccessRightType.StaffOfStaffGroups,
                StaffGroupIds = AccessResourceRight?.AccessForStaffOfStaffGroups?.Select(staffGroup => staffGroup.Id).ToList()
                                ?? Enumerable.Empty<long>()
            };
        }
    }
}
