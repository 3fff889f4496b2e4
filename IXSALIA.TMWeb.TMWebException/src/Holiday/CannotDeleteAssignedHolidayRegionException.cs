/*
 * Reports that a holiday region assigned to staff cannot be deleted; the region id is written into
 * the message.
 */
namespace IXSALIA.TMWeb.TMWebException.Holiday {
	/** <summary> Summary description for CannotDeleteAssignedHolidayRegionException. </summary> */
	public class CannotDeleteAssignedHolidayRegionException : TMWebBaseException {
		public CannotDeleteAssignedHolidayRegionException( long holidayRegionId ) : base( ExceptionType.CannotDeleteAssignedHolidayRegionException, string.Format( "cannot delete holiday region with id {0}, because it is already assigned to staff", holidayRegionId ) ) { }
	}
}
