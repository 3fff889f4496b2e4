/*
 * Error of the program whose message names the id of the plus6 trouble booking that was looked up,
 * with no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.TroubleBooking {
	public class Plus6TroubleBookingNotFoundException : TMWebBaseException {
		public Plus6TroubleBookingNotFoundException( long id ) : base( ExceptionType.Plus6TroubleBookingNotFoundException, string.Format( "the plus6 trouble booking with id {0} was not found", id ) ) { }
	}
}
