/*
 * Reports that a contract cannot be changed because a closed time account range uses it; the
 * exception type alone identifies the case.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract {
	/** <summary> Summary description for ContractCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException. </summary> */
	public class ContractCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException : TMWebBaseException {
		public ContractCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException() : base( ExceptionType.ContractCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException ) { }
	}
}
