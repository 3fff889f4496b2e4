/*
 * Error of the program with a fixed type code; it has no message of its own and reports no
 * parameters at all.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class GlobalWorkflowSettingsInvalidBecauseOfMissingDistributionModuleException : TMWebBaseException {
		public GlobalWorkflowSettingsInvalidBecauseOfMissingDistributionModuleException() : base( ExceptionType.GlobalWorkflowSettingsInvalidBecauseOfMissingDistributionModuleException ) { }
	}
}
