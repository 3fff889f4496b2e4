/*
 * Reports invalid included overtime settings on a contract; the exception type is the only
 * information it carries.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract {
	/** <summary> Summary description for ContractIncludedOvertimeSettingsAreInvalidException. </summary> */
	public class ContractIncludedOvertimeSettingsAreInvalidException : TMWebBaseException {
		public ContractIncludedOvertimeSettingsAreInvalidException() : base( ExceptionType.ContractIncludedOvertimeSettingsAreInvalidException ) { }
	}
}
