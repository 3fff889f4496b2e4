/*
 * Error of the program carrying only its fixed type code and no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.TimeBooking {
	public class DeletedTimeBookingCannotBeEditedException : TMWebBaseException {
		public DeletedTimeBookingCannotBeEditedException() : base( ExceptionType.DeletedTimeBookingCannotBeEditedException ) { }
	}
}
