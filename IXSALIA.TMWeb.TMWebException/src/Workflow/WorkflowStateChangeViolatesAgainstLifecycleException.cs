/*
 * Error of the program carrying the caller's message text and a fixed type code, no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class WorkflowStateChangeViolatesAgainstLifecycleException : TMWebBaseException {
		public WorkflowStateChangeViolatesAgainstLifecycleException( string message ) : base( ExceptionType.WorkflowStateChangeViolatesAgainstLifecycleException, message ) { }
	}
}
