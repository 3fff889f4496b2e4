/*
 * Error of the program carrying only its fixed type code, no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class WorkflowUserLimitExceededException : TMWebBaseException {
		public WorkflowUserLimitExceededException() : base( ExceptionType.WorkflowUserLimitExceededException ) { }
	}
}
