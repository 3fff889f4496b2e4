using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Configuration
{
    /// <summary>
    /// Connection settings of the LDAP directory and the organizational units whose users are queried.
    /// </summary>
    public class LdapConfigurationDto
    {
        public string Domain { get; set; }

        public int LdapPort { get; set; }

        public string LdapQueryInterval { get; set; }

        public IEnumerable<LdapOrganizationalUnitDto> OrganizationalUnits { get; set; }

        public bool IsLdapUserAlreadyAssigned { get; set; }
    }
}
