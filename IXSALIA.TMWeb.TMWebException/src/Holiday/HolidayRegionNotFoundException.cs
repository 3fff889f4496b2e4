/*
 * Reports a missing holiday region; id 4 yields the message "holiday region with id 4 was not
 * found".
 */
namespace IXSALIA.TMWeb.TMWebException.Holiday {
	/** <summary> Summary description for HolidayRegionNotFoundException. </summary> */
	public class HolidayRegionNotFoundException : TMWebBaseException {
		public HolidayRegionNotFoundException( long holidayRegionId ) : base( ExceptionType.HolidayRegionNotFoundException, string.Format( "holiday region with id {0} was not found", holidayRegionId ) ) { }
	}
}
