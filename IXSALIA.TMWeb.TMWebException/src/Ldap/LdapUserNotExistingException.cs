namespace IXSALIA.TMWeb.TMWebException.Ldap {
	/// <summary>
	/// Summary description for LdapUserNotExistingException.
	/// </summary>
	public class LdapUserNotExistingException : TMWebBaseException {
		/// <summary>
		/// This carries only the type code.
		/// </summary>
		public LdapUserNotExistingException() : base( ExceptionType.LdapUserNotExistingException ) {}
	}
}
