/*
 * Error of the program carrying only its fixed type code and no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.TimeBalance {
	public class OpeningDateForTimeAccountIsTooEarlyException : TMWebBaseException {
		public OpeningDateForTimeAccountIsTooEarlyException() : base( ExceptionType.OpeningDateForTimeAccountIsTooEarlyException ) { }
	}
}
