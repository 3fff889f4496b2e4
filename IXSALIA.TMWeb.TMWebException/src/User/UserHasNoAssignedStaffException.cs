/*
 * Error of the program carrying only its type code, no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.User {
	public class UserHasNoAssignedStaffException : TMWebBaseException {
		public UserHasNoAssignedStaffException() : base( ExceptionType.UserHasNoAssignedStaffException ) { }
	}
}
