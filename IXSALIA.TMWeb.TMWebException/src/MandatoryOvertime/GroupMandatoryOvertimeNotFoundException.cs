/*
 * Reports a missing group mandatory overtime and formats the id into a message about the mandatory
 * overtime.
 */
namespace IXSALIA.TMWeb.TMWebException.MandatoryOvertime {
	public class GroupMandatoryOvertimeNotFoundException : TMWebBaseException {
		public GroupMandatoryOvertimeNotFoundException( long id ) : base( ExceptionType.GroupMandatoryOvertimeNotFoundException, string.Format( "the mandatory overtime with id {0} was not found", id ) ) { }
	}
}
