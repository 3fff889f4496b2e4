/*
 * Error of the program carrying only its type code, no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.User {
	public class UserNameAlreadyTakenException : TMWebBaseException {
		public UserNameAlreadyTakenException() : base( ExceptionType.UserNameAlreadyTakenException ) { }
	}
}
