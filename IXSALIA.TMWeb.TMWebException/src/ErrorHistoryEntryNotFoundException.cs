/*
 * Error of the program carrying only its type code, no message or parameters.
 */
namespace IXSALIA.TMWeb.TMWebException {
	public class ErrorHistoryEntryNotFoundException : TMWebBaseException {
		public ErrorHistoryEntryNotFoundException() : base( ExceptionType.ErrorHistoryEntryNotFoundException ) { }
	}
}
