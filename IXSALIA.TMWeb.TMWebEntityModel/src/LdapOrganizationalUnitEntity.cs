using System.ComponentModel.DataAnnotations;
using IXSALIA.TMWeb.TMWebModel.Configuration;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// An LDAP organizational unit whose users are taken over; the name is the key.
    /// </summary>
    public class LdapOrganizationalUnitEntity
    {
        public LdapOrganizationalUnitEntity()
        {
        }

        public LdapOrganizationalUnitEntity(LdapOrganizationalUnitDto dto)
        {
            Name = dto.Name;
        }

        [Key]
        [Required]
        [MaxLength(450)]
        public string Name { get; set; }

        public LdapOrganizationalUnitDto ToDto()
        {
            return new LdapOrganizationalUnitDto { Name = Name };
        }
    }
}
