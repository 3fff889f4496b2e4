/*
 * Reports a missing group absence and writes its id into the message text.
 */
namespace IXSALIA.TMWeb.TMWebException.GroupAbsence {
	public class StaffGroupAbsenceNotFoundException : TMWebBaseException {
		public StaffGroupAbsenceNotFoundException( long id ) : base( ExceptionType.StaffGroupAbsenceNotFoundException, string.Format( "group absence with id {0} could not be found", id ) ) { }
	}
}
