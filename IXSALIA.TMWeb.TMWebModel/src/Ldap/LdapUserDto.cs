namespace IXSALIA.TMWeb.TMWebModel.Ldap
{
    /// <summary>
    /// A user found in the LDAP directory.
    /// </summary>
    public class LdapUserDto
    {
        /// <summary>
        /// The logon name, which identifies the user.
        /// </summary>
        public string SamAccountName { get; set; }

        public string DisplayName { get; set; }

        public string Email { get; set; }
    }
}
