/*
 * Error of the program carrying only its fixed type code, no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.User {
	public class PredefinedUserCannotBeDeletedException : TMWebBaseException {
		public PredefinedUserCannotBeDeletedException() : base( ExceptionType.PredefinedUserCannotBeDeletedException ) { }
	}
}
