/*
 * Reports that the user is already logged in; it holds no data.
 */
namespace IXSALIA.TMWeb.TMWebException.Session {
	public class UserAlreadyLoggedInException : TMWebBaseException {
		public UserAlreadyLoggedInException() : base( ExceptionType.UserAlreadyLoggedInException ) {}
	}
}
