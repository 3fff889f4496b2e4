/*
 * Reports an LDAP user search string that is too short; it holds no data.
 */
namespace IXSALIA.TMWeb.TMWebException.Ldap {
	public class LdapUserSearchStringToShortException : TMWebBaseException {
		public LdapUserSearchStringToShortException() : base( ExceptionType.LdapUserSearchStringToShortException ) { }
	}
}
