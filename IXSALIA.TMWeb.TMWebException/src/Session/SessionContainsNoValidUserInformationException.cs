/*
 * Reports a session without valid user information, identified only by the exception type it
 * passes to the base.
 */
namespace IXSALIA.TMWeb.TMWebException.Session {
	/// <summary>
	/// Summary description for SessionContainsNoValidUserInformationException.
	/// </summary>
	public class SessionContainsNoValidUserInformationException : TMWebBaseException {
		public SessionContainsNoValidUserInformationException() : base( ExceptionType.SessionContainsNoValidUserInformationException ) {}
	}
}
