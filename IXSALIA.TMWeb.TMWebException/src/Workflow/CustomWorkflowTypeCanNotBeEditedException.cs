/*
 * Error of the program carrying only its fixed type code and no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class CustomWorkflowTypeCanNotBeEditedException : TMWebBaseException {
		public CustomWorkflowTypeCanNotBeEditedException() : base( ExceptionType.CustomWorkflowTypeCanNotBeEditedException ) { }
	}
}
