/*
 * Error of the program whose message names the id of the custom workflow type that was looked up.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class CustomWorkflowTypeNotFoundException : TMWebBaseException {
		public CustomWorkflowTypeNotFoundException( long id ) : base( ExceptionType.CustomWorkflowTypeNotFoundException, string.Format( "the custom workflow type with id {0} was not found", id ) ) { }
	}
}
