/*
 * Reports a holiday definition that does not exist; no data is kept.
 */
namespace IXSALIA.TMWeb.TMWebException.Holiday {
	public class HolidayDefinitionNotExistingException : TMWebBaseException {
		public HolidayDefinitionNotExistingException() : base( ExceptionType.HolidayDefinitionNotExistingException ) { }
	}
}
