/*
 * Error of the program carrying only its fixed type code and no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.UserConfig {
	public class MaxUserConfigEntriesPerUserExceededException : TMWebBaseException {
		public MaxUserConfigEntriesPerUserExceededException() : base( ExceptionType.MaxUserConfigEntriesPerUserExceededException ) { }
	}
}
