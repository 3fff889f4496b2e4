/*
 * Reports that the workflow distribution module is not activated, with a fixed message text and no
 * other data.
 */
namespace IXSALIA.TMWeb.TMWebException.License {
	/// <summary>
	/// Summary description for WorkflowDistributionModuleIsNotActivatedException.
	/// </summary>
	public class WorkflowDistributionModuleIsNotActivatedException : TMWebBaseException {
		public WorkflowDistributionModuleIsNotActivatedException() : base( ExceptionType.WorkflowDistributionModuleIsNotActivatedException, "workflow distribution module is not activated" ) { }
	}
}
