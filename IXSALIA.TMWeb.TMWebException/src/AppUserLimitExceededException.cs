/*
 * Error of the program carrying only its type code, no message or parameters.
 */
namespace IXSALIA.TMWeb.TMWebException {
	public class AppUserLimitExceededException : TMWebBaseException {
		public AppUserLimitExceededException() : base( ExceptionType.AppUserLimitExceededException ) { }
	}
}
