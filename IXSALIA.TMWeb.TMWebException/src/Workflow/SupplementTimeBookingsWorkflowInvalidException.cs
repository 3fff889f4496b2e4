/*
 * Error of the program carrying the caller's message text and a fixed type code.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class SupplementTimeBookingsWorkflowInvalidException : TMWebBaseException {
		public SupplementTimeBookingsWorkflowInvalidException( string message ) : base( ExceptionType.SupplementTimeBookingsWorkflowInvalidException, message ) { }
	}
}
