using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;

namespace IXSALIA.TMWeb.TMWebEntityModel.UserRightManagement
{
    /// <summary>
    /// One row per <see cref="UserRightType"/>; the seed keeps the rows in line with the enum.
    /// </summary>
    public class UserRight
    {
        public UserRight()
        {
        }

        public UserRight(UserRightType userRightType)
        {
            UserRightType = userRightType;
        }

        [Key]
        public long Id { get; set; }

        [Index]
        public UserRightType UserRightType { get; set; }

        public virtual IList<Role> Roles { get; set; }

        public UserRightDto ToDto()
        {
            return new UserRightDto
            {
                Type = UserRightType
            };
        }
    }
}
