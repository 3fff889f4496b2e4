/*
 * Error of the program carrying only its fixed type code, no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.UserTableConfig {
	public class UserTableConfigNotFoundException : TMWebBaseException {
		public UserTableConfigNotFoundException() : base( ExceptionType.UserTableConfigNotFoundException ) { }
	}
}
