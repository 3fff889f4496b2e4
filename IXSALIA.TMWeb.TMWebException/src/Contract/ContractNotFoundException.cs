/*
 * Reports a missing contract and can remember the requested id so the message names it.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract {
	public class ContractNotFoundException : TMWebBaseException {
		readonly long requestedContractId;

		public ContractNotFoundException() : base( ExceptionType.ContractNotFoundException ) {
			requestedContractId = -1;
		}

		public ContractNotFoundException( long requestedContractId ) : base( ExceptionType.ContractNotFoundException ) {	
			this.requestedContractId = requestedContractId;
		}

		public override string Message {
			get {
				// -1 marks that no id was given, so an explicit id of -1 also produces the message
				// without an id.
				if( requestedContractId != -1 ) {
					return string.Format( "the requested contract with the id {0} was not found", requestedContractId );
				}

				return "the requested contract was not found";
			}
		}
	}
}
