/*
 * Login and security subset of a user: email, password hash, two-factor, lockout and failed-count
 * fields, plus the security stamp.
 */
using Itenso.TimePeriod;
using Newtonsoft.Json;
using System;

namespace IXSALIA.TMWeb.TMWebModel.User {
    /// <summary>
    /// DTO with information needed for login (while security).
    /// </summary>
    public class UserWithLoginInfoDto : UserDto {
        public string Email { get; set; }

        public bool EmailConfirmed { get; set; }

        public string PasswordHash { get; set; }

        public bool TwoFactorEnabled { get; set; }

        public DateTime? LockoutEndDateUtc { get; set; }

        public bool LockoutEnabled { get; set; }

        public int AccessFailedCount { get; set; }

        public string SecurityStamp { get; set; }

        public UserWithLoginInfoDto() { }

        /// <summary>
        /// Copies only the login-relevant fields and the id and name from a detailed user.
        /// IsPredefined and IsLdapUser stay false, and roles, staff and license data are dropped.
        /// LockoutEnabled is copied, so it keeps the detailed user's default of true when
        /// unchanged. A null userDto throws.
        /// </summary>
        public static UserWithLoginInfoDto Parse(DetailedUserDto userDto) {
            return new UserWithLoginInfoDto() {
                AccessFailedCount = userDto.AccessFailedCount,
                Email = userDto.Email,
                EmailConfirmed = userDto.EmailConfirmed,
                Id = userDto.Id,
                LockoutEnabled = userDto.LockoutEnabled,
                LockoutEndDateUtc = userDto.LockoutEndDateUtc,
                PasswordHash = userDto.PasswordHash,
                SecurityStamp = userDto.SecurityStamp,
                TwoFactorEnabled = userDto.TwoFactorEnabled,
                UserName = userDto.UserName
            };
        }
    }
}
