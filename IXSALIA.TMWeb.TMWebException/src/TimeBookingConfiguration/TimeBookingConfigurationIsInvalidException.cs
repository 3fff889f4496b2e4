/*
 * Error of the program carrying only its fixed type code and no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.TimeBookingConfiguration {
	public class TimeBookingConfigurationIsInvalidException : TMWebBaseException {
		public TimeBookingConfigurationIsInvalidException() : base( ExceptionType.TimeBookingConfigurationIsInvalidException ) { }
	}
}
