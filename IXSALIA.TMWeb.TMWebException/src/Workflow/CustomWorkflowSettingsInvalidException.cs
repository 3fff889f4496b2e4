/*
 * Error of the program carrying only its fixed type code, no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Workflow {
	public class CustomWorkflowSettingsInvalidException : TMWebBaseException {
		public CustomWorkflowSettingsInvalidException() : base( ExceptionType.CustomWorkflowSettingsNotValidException ) { }
	}
}
