namespace IXSALIA.TMWeb.TMWebException.Ldap {
	/** <summary> Summary description for LdapUserAlreadyAssignedException. </summary> */
	public class LdapUserAlreadyAssignedException : TMWebBaseException {
		/// <summary>
		/// This carries only the type code.
		/// </summary>
		public LdapUserAlreadyAssignedException() : base( ExceptionType.LdapUserAlreadyAssignedException ) { }
	}
}
