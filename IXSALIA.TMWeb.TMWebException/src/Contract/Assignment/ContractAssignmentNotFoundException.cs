/*
 * Signals that a requested contract assignment was not found; it carries no data.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract.Assignment {
	public class ContractAssignmentNotFoundException : TMWebBaseException {
		public ContractAssignmentNotFoundException() : base( ExceptionType.ContractAssignmentNotFound ) { }
	}
}
