using System;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.User.Authentification;

namespace IXSALIA.TMWeb.TMWebModel.User.Interface
{
    /// <summary>
    /// Defines the information, that are necessary for the login of a user.
    /// </summary>
    public interface IUserForLogin
    {
        /// <summary>
        /// These members follow the fields of ASP.NET Identity user stores and keep lockout state
        /// across logins.
        /// </summary>
        string PasswordHash { get; set; }
        string SecurityStamp { get; set; }
        bool TwoFactorEnabled { get; set; }
        /// <summary>
        /// Lockout end is kept in UTC; null means no active lockout.
        /// </summary>
        DateTime? LockoutEndDateUtc { get; set; }
        bool LockoutEnabled { get; set; }
        int AccessFailedCount { get; set; }
        IList<LoginDto> Logins { get; set; }
        IList<ClaimDto> Claims { get; set; }
    }
}
