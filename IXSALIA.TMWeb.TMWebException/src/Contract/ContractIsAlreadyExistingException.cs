/*
 * Reports a duplicate contract; Message always returns the same fixed text.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract {
	public class ContractIsAlreadyExistingException : TMWebBaseException {
		public ContractIsAlreadyExistingException() : base( ExceptionType.ContractIsAlreadyExisting ) { }

		public override string Message {
			get { return "the contract is already existing"; }
		}
	}
}
