/*
 * Error of the program whose message names the id of the plus7 trouble booking that was looked up,
 * with no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.TroubleBooking {
	public class Plus7TroubleBookingNotFoundException : TMWebBaseException {
		public Plus7TroubleBookingNotFoundException( long id ) : base( ExceptionType.Plus7TroubleBookingNotFoundException, string.Format( "the plus7 trouble booking with id {0} was not found", id ) ) { }
	}
}
