using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.User.Role;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;

namespace IXSALIA.TMWeb.TMWebEntityModel.UserRightManagement
{
    /// <summary>
    /// A named set of user rights that is assigned to users. The rights are linked many-to-many.
    /// </summary>
    public class Role
    {
        public Role()
        {
            Rights = new List<UserRight>();
        }

        /// <summary>
        /// Takes over the values of the dto (not its Id) and the given rights.
        /// </summary>
        public Role(RoleDto roleDto, IEnumerable<UserRight> rights)
            : this()
        {
            ImportDto(roleDto, rights);
        }

        [Key]
        public long Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The widest staff access right that assignments of this role may use.
        /// </summary>
        public StaffAccessRightType StaffAccessRightType { get; set; }

        public bool IsPredefined { get; set; }

        public bool IsSpecial { get; set; }

        /// <summary>
        /// At most one role is the one given to new staff users.
        /// </summary>
        public bool IsDefaultRoleForStaff { get; set; }

        public virtual IList<UserRight> Rights { get; set; }

        /// <summary>
        /// Replaces the values and the rights; the Id and the default-role flag stay as they are.
        /// </summary>
        public void ImportDto(RoleDto roleDto, IEnumerable<UserRight> rights)
        {
            CheckUtils.EnsureNotNull(roleDto, rights);

            Name = roleDto.Name;
            Description = roleDto.Description;
            StaffAccessRightType = roleDto.UsableAccessRightType;
            IsPredefined = roleDto.Predefined;
            IsSpecial = roleDto.IsSpecial;

            Rights.Clear();
            Rights.AddRange(rights);
        }

        /// <summary>
        /// The rights are only listed when they are loaded.
        /// </summary>
        public RoleDto ToDto()
        {
            return new RoleDto
            {
                Id = Id,
                Name = Name,
                Description = Description,
                Rights = (Rights ?? new List<UserRight>()).Select(right => right.UserRightType).ToList(),
                UsableAccessRightType = StaffAccessRightType,
                Predefined = IsPredefined,
                IsSpecial = IsSpecial,
                IsDefaultRoleForStaff = IsDefaultRoleForStaff
            };
        }
    }
}
