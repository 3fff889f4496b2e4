/*
 * Error of the program whose message names the id of the time booking that was looked up.
 */
namespace IXSALIA.TMWeb.TMWebException.TimeBooking {
	public class TimeBookingNotFoundException : TMWebBaseException {
		public TimeBookingNotFoundException( long id ) : base( ExceptionType.TimeBookingNotFound, string.Format( "the time booking with id {0} was not found", id ) ) { }
	}
}
