/*
 * Error of the program carrying the caller's message text and a fixed type code.
 */
namespace IXSALIA.TMWeb.TMWebException.TroubleBooking {
	public class Plus7TroubleBookingIsInvalidException : TMWebBaseException {
		public Plus7TroubleBookingIsInvalidException( string message ) : base( ExceptionType.Plus7TroubleBookingIsInvalidException, message ) { }
	}
}
