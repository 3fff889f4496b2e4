/*
 * Error of the program whose message names the id of the workflow that was looked up.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class WorkflowNotFoundException : TMWebBaseException {
		public WorkflowNotFoundException( long id ) : base( ExceptionType.WorkflowNotFoundException, string.Format( "the workflow with id {0} was not found", id ) ) { }
	}
}
