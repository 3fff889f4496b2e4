/*
 * Error of the program whose message names the id of the delete time bookings workflow that was
 * looked up.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class DeleteTimeBookingsWorkflowNotFoundException : TMWebBaseException {
		public DeleteTimeBookingsWorkflowNotFoundException( long id ) : base( ExceptionType.DeleteTimeBookingsWorkflowNotFoundException, string.Format( "the delete time bookings workflow with id {0} was not found", id ) ) { }
	}
}
