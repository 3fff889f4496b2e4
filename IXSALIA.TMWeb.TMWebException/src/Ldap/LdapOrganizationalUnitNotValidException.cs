/*
 * Reports an invalid LDAP organizational unit; no details are stored.
 */
namespace IXSALIA.TMWeb.TMWebException.Ldap {
	public class LdapOrganizationalUnitNotValidException : TMWebBaseException {
		public LdapOrganizationalUnitNotValidException() : base( ExceptionType.LdapOrganizationalUnitNotValidException ) { }
	}
}
