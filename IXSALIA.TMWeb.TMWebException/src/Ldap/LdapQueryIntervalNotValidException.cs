/*
 * Reports an invalid LDAP query interval and stores no details.
 */
namespace IXSALIA.TMWeb.TMWebException.Ldap {
	public class LdapQueryIntervalNotValidException : TMWebBaseException {
		public LdapQueryIntervalNotValidException() : base( ExceptionType.LdapQueryIntervalNotValidException ) { }
	}
}
