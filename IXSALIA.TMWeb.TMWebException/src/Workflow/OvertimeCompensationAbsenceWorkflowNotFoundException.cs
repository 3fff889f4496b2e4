/*
 * Error of the program whose message names the id of the overtime compensation absence workflow
 * that was looked up, with no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class OvertimeCompensationAbsenceWorkflowNotFoundException : TMWebBaseException {
		public OvertimeCompensationAbsenceWorkflowNotFoundException( long id ) : base( ExceptionType.OvertimeCompensationAbsenceWorkflowNotFoundException, string.Format( "the overtime compensation absence workflow with id {0} was not found", id ) ) { }
	}
}
