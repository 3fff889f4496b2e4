/*
 * Error of the program carrying only its fixed type code, with no message of its own and no
 * parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.StaffManagement {
	public class IdentificationTokenAlreadyTakenException : TMWebBaseException {
		public IdentificationTokenAlreadyTakenException() : base( ExceptionType.IdentificationTokenAlreadyTakenException ) { }
	}
}
