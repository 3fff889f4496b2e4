/*
 * Role definition with its rights, flags and the staff-scope type it can be used with. Two roles
 * are equal when both Id and Name match, and hashing uses the same two fields, so equal roles hash
 * alike as hash-based collections require.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.User.Role {
    public class RoleDto {
        /// <summary>
        /// Starts as an empty string because Equals calls Name.Equals and GetHashCode hashes Name,
        /// and both expect a non-null value.
        /// </summary>
        public string Name { get; set; } = String.Empty;
        public RoleDto() { }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            RoleDto roleDto = obj as RoleDto;
            if (roleDto == null) {
                return false;
            }
            return Id == roleDto.Id && Name.Equals(roleDto.Name);
        }

        public bool Equals(RoleDto role) {
            if (role == null) {
                return false;
            }

            return Id == role.Id && Name.Equals(role.Name);
        }

        public override int GetHashCode() {
            // The ordinal string hash matches the case-sensitive comparison done by Name.Equals in
            // both Equals methods.
            return Id.GetHashCode() ^ System.StringComparer.Ordinal.GetHashCode(Name);
        }

        public long Id { get; set; }

        public string Description { get; set; }

        public IEnumerable<UserRightType> Rights { get; set; }

        public StaffAccessRightType UsableAccessRightType { get; set; }

        public bool Predefined { get; set; }

        public bool IsSpecial { get; set; }

        public bool IsDefaultRoleForStaff { get; set; }
    }
}
