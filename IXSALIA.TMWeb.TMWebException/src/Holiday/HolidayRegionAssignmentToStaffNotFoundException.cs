/*
 * Reports a missing holiday region assignment to staff and formats the given id into the message.
 */
namespace IXSALIA.TMWeb.TMWebException.Holiday {
	public class HolidayRegionAssignmentToStaffNotFoundException : TMWebBaseException {
		public HolidayRegionAssignmentToStaffNotFoundException( long id ) : base( ExceptionType.HolidayRegionAssignmentToStaffNotFoundException, string.Format( "assignment of holiday region to staff with id {0} was not found", id ) ) { }
	}
}
