/*
 * Reports an attempt to create a contract assignment that already exists, and writes the staff id
 * and assignment start into its message.
 */
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebException.Contract.Assignment {
	public class ContractAssignmentIsAlreadyExistingException : TMWebBaseException {
		readonly long staffId;
		readonly Date startOfAssignment;

		public ContractAssignmentIsAlreadyExistingException( long staffId, Date startOfAssignment ) : base( ExceptionType.ContractAssignmentIsAlreadyExisting ) {
			this.staffId = staffId;
			this.startOfAssignment = startOfAssignment;
		}

		public override string Message {
			// The date is written through its own ToString, so its format follows that type.
			get { return string.Format( "the contract assignment is already existing (staffId = {0}, startOfAssignment = {1})", staffId, startOfAssignment ); }
		}
	}
}
