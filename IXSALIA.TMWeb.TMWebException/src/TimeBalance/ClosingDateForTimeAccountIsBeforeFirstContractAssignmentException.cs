/*
 * Error of the program with a fixed type code; it has no message of its own and reports no
 * parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.TimeBalance {
	public class ClosingDateForTimeAccountIsBeforeFirstContractAssignmentException : TMWebBaseException {
		public ClosingDateForTimeAccountIsBeforeFirstContractAssignmentException() : base( ExceptionType.ClosingDateForTimeAccountIsBeforeFirstContractAssignmentException ) { }
	}
}
