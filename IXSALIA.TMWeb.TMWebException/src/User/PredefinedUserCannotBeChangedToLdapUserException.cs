/*
 * Error of the program carrying only its fixed type code and no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.User {
	public class PredefinedUserCannotBeChangedToLdapUserException : TMWebBaseException {
		public PredefinedUserCannotBeChangedToLdapUserException() : base( ExceptionType.PredefinedUserCannotBeChangedToLdapException ) { }
	}
}
