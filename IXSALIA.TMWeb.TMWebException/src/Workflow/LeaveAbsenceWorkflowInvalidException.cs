/*
 * Error of the program carrying the caller's message text and a fixed type code.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class LeaveAbsenceWorkflowInvalidException : TMWebBaseException {
		public LeaveAbsenceWorkflowInvalidException( string message ) : base( ExceptionType.LeaveAbsenceWorkflowInvalidException, message ) { }
	}
}
