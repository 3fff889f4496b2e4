/*
 * Error of the program carrying only its type code, no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.User {
	public class UserEmailAddressIsInvalidException : TMWebBaseException {
		public UserEmailAddressIsInvalidException() : base( ExceptionType.UserEmailAddressIsInvalidException ) { }
	}
}
