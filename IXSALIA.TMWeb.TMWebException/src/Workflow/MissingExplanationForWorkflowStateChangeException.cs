/*
 * Error of the program whose message names the id of the workflow whose negative state change came
 * without an explanation.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class MissingExplanationForWorkflowStateChangeException : TMWebBaseException {
		public MissingExplanationForWorkflowStateChangeException( long workflowId ) : base( ExceptionType.MissingExplanationForWorkflowStateChangeException, string.Format( "the negative state change of the workflow with id {0} has no explanation", workflowId ) ) { }
	}
}
