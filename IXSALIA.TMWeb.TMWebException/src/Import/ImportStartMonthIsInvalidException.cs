/*
 * Reports an invalid import start month without saying which month.
 */
namespace IXSALIA.TMWeb.TMWebException.Import {
	public class ImportStartMonthIsInvalidException : TMWebBaseException {
		public ImportStartMonthIsInvalidException() : base( ExceptionType.ImportStartMonthIsInvalidException ) { }
	}
}
