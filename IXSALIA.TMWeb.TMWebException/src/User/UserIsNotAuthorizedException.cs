/*
 * Error of the program carrying only its type code, no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.User {
	public class UserIsNotAuthorizedException : TMWebBaseException {
		public UserIsNotAuthorizedException() : base( ExceptionType.UserIsNotAuthorized ) { }
	}
}
