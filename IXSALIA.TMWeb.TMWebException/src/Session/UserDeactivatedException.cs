/*
 * Reports that the user is deactivated; no further data is kept.
 */
namespace IXSALIA.TMWeb.TMWebException.Session {
	public class UserDeactivatedException : TMWebBaseException {
		public UserDeactivatedException() : base( ExceptionType.UserDeactivatedException ) {}
	}
}
