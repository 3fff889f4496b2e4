/*
 * Reports invalid automatic time account correction settings of a contract, identified only by its
 * exception type and carrying no extra data.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract {
	/** <summary> Summary description for ContractAutoTimeAccountCorrectionSettingsAreInvalidException. </summary> */
	public class ContractAutoTimeAccountCorrectionSettingsAreInvalidException : TMWebBaseException {
		public ContractAutoTimeAccountCorrectionSettingsAreInvalidException() : base( ExceptionType.ContractAutoTimeAccountCorrectionSettingsAreInvalidException ) { }
	}
}
