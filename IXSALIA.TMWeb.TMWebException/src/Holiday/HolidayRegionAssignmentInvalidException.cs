/*
 * Reports an invalid assignment of a holiday region, with a message text chosen by the caller.
 */
namespace IXSALIA.TMWeb.TMWebException.Holiday {
	/** <summary> Summary description for HolidayRegionAssignmentInvalidException. </summary> */
	public class HolidayRegionAssignmentInvalidException : TMWebBaseException {
		public HolidayRegionAssignmentInvalidException( string message ) : base( ExceptionType.HolidayRegionAssignmentInvalidException, message ) { }
	}
}
