/*
 * Reports an invalid evaluation month time range definition on a contract, without further data.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract {
	public class ContractEvaluationMonthTimeRangeDefinitionIsInvalidException : TMWebBaseException {
		public ContractEvaluationMonthTimeRangeDefinitionIsInvalidException() : base( ExceptionType.ContractEvaluationMonthTimeRangeDefinitionIsInvalid ) { }
	}
}
