/*
 * Reports a failed login; it carries no data of its own.
 */
namespace IXSALIA.TMWeb.TMWebException.Session {
	public class LoginFailedException : TMWebBaseException {
		public LoginFailedException() : base( ExceptionType.LoginFailedException ) { }
	}
}
