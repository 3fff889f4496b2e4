/*
 * Signals that an import is currently performing; it carries no data.
 */
namespace IXSALIA.TMWeb.TMWebException.Import {
	public class ImportIsPerformingException : TMWebBaseException {
		public ImportIsPerformingException() : base( ExceptionType.ImportIsPerformingException ) { }
	}
}
