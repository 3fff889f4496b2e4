/*
 * Error of the program whose message names the id of the leave absence workflow that was looked
 * up.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class LeaveAbsenceWorkflowNotFoundException : TMWebBaseException {
		public LeaveAbsenceWorkflowNotFoundException( long id ) : base( ExceptionType.LeaveAbsenceWorkflowNotFoundException, string.Format( "the leave absence workflow with id {0} was not found", id ) ) { }
	}
}
