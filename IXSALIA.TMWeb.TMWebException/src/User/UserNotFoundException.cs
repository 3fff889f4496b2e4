/*
 * Error of the program with one fixed type code; the overload taking a user id also puts that id
 * into the message.
 */
namespace IXSALIA.TMWeb.TMWebException.User {
	public class UserNotFoundException : TMWebBaseException {
		public UserNotFoundException() : base( ExceptionType.UserNotFoundException ) { }

		public UserNotFoundException( long userId ) : base( ExceptionType.UserNotFoundException, string.Format( "the user with id {0} was not found", userId ) ) { }
	}
}
