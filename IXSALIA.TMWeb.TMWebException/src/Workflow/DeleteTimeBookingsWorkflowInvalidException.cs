/*
 * Error of the program carrying the caller's message text and a fixed type code.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class DeleteTimeBookingsWorkflowInvalidException : TMWebBaseException {
		public DeleteTimeBookingsWorkflowInvalidException( string message ) : base( ExceptionType.DeleteTimeBookingsWorkflowInvalidException, message ) { }
	}
}
