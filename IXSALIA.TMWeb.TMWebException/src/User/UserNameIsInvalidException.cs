/*
 * Error of the program carrying only its type code, no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.User {
	public class UserNameIsInvalidException : TMWebBaseException {
		public UserNameIsInvalidException() : base( ExceptionType.UserUserNameIsInvalidException ) { }
	}
}
