/*
 * Full user record: identity, security fields, contact data, role assignments, table
 * configurations, logins, claims, linked staff and license settings. Roles and rights are not
 * stored but derived from RoleAssignments on every read.
 */
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.User.Authentification;
using IXSALIA.TMWeb.TMWebModel.User.License;
using IXSALIA.TMWeb.TMWebModel.User.Role;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using Itenso.TimePeriod;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.User {
    public class DetailedUserDto : UserDto, IUserWithEmailAndStaffDto {
        /// <summary>
        /// Defaults to true, so a new instance has lockout switched on.
        /// </summary>
        public bool LockoutEnabled { get; set; } = true;

        public DetailedUserDto() { }

        public string PasswordHash { get; set; }

        public string SecurityStamp { get; set; }

        public IEnumerable<RoleAssignmentDto> RoleAssignments { get; set; }

        /// <summary>
        /// A null RoleAssignments gives an empty list, not null; each read builds a new list.
        /// </summary>
        public IList<RoleDto> Roles => RoleAssignments?.Select(roleAssignment => roleAssignment.Role).ToList() ?? new List<RoleDto>();

        /// <summary>
        /// Distinct union of every role's rights, e.g. roles with [A,B] and [B,C] give A,B,C; no
        /// role may have null Rights.
        /// </summary>
        public IEnumerable<UserRightType> UserRights => Roles.SelectMany(role => role.Rights).Distinct();

        /// <summary>
        /// Unlike Roles, this needs a non-null RoleAssignments; it keeps the assignments whose role
        /// grants userRight and merges their staff scopes to at most one entry per scope type.
        /// </summary>
        public IEnumerable<StaffAccessRightDto> GetAllAccessableResources(UserRightType userRight) {
            return StaffAccessRightDto.SummarizeStaffAccessRights(RoleAssignments
                .Where(roleAssignment => roleAssignment.Role.Rights.Contains(userRight)).ToList()
                .Select(roleAssignment => roleAssignment.StaffAccessRight).ToList());
        }

        public IList<TableConfigurationDto> TableConfigurations { get; set; }

        public string Email { get; set; }

        public bool EmailConfirmed { get; set; }

        public string PhoneNumber { get; set; }

        public bool PhoneNumberConfirmed { get; set; }

        public bool TwoFactorEnabled { get; set; }

        public DateTime? LockoutEndDateUtc { get; set; }

        public int AccessFailedCount { get; set; }

        public UserEmailAddressSourceType EmailAddressSourceType { get; set; }

        /// <summary>
        /// Logins and Claims start as empty lists rather than null.
        /// </summary>
        public IList<LoginDto> Logins { get; set; } = new List<LoginDto>();

        public IList<ClaimDto> Claims { get; set; } = new List<ClaimDto>();

        public Staff.StaffWithEmailDto Staff { get; set; }

        public long? StaffId => Staff?.Id;

        public UserLicenseSettingsDto LicenseSettings { get; set; }
    }
}
