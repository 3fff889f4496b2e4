/*
 * Reports that a holiday cannot be changed because a closed time account range uses it; only the
 * exception type identifies the case.
 */
namespace IXSALIA.TMWeb.TMWebException.Holiday {
	/** <summary> Summary description for HolidayCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException. </summary> */
	public class HolidayCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException : TMWebBaseException {
		public HolidayCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException() : base( ExceptionType.HolidayCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException ) { }
	}
}
