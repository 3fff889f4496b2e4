/*
 * Reports an invalid holiday definition, with the message describing it supplied by the caller.
 */
namespace IXSALIA.TMWeb.TMWebException.Holiday {
	/** <summary> Summary description for HolidayDefinitionInvalidException. </summary> */
	public class HolidayDefinitionInvalidException : TMWebBaseException {
		public HolidayDefinitionInvalidException( string message ) : base( ExceptionType.HolidayDefinitionInvalidException, message ) { }
	}
}
