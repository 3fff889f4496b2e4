/*
 * Error of the program whose message names the id of the supplement time bookings workflow that
 * was looked up, no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class SupplementTimeBookingsWorkflowNotFoundException : TMWebBaseException {
		public SupplementTimeBookingsWorkflowNotFoundException( long id ) : base( ExceptionType.SupplementTimeBookingsWorkflowNotFoundException, string.Format( "the supplement time bookings workflow with id {0} was not found", id ) ) { }
	}
}
