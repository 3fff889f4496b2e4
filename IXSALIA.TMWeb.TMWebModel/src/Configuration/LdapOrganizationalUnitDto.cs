namespace IXSALIA.TMWeb.TMWebModel.Configuration
{
    /// <summary>
    /// An organizational unit of the LDAP directory, given by its name (e.g. "OU=Staff").
    /// </summary>
    public class LdapOrganizationalUnitDto
    {
        public string Name { get; set; }
    }
}
