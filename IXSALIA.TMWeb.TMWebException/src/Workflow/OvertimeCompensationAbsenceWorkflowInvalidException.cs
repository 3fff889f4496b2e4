/*
 * Error of the program carrying the caller's message text and a fixed type code, no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class OvertimeCompensationAbsenceWorkflowInvalidException : TMWebBaseException {
		public OvertimeCompensationAbsenceWorkflowInvalidException( string message ) : base( ExceptionType.OvertimeCompensationAbsenceWorkflowInvalidException, message ) { }
	}
}
