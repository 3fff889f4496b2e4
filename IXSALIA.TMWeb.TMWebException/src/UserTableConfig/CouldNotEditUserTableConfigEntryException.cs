/*
 * Error of the program with one fixed type code, raised either bare or wrapping the causing
 * exception as its inner exception, never with its own message.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.UserTableConfig {
	public class CouldNotEditUserTableConfigEntryException : TMWebBaseException {
		public CouldNotEditUserTableConfigEntryException() : base( ExceptionType.CouldNotEditUserTableConfigEntry ) { }

		public CouldNotEditUserTableConfigEntryException( Exception innerException ) : base( ExceptionType.CouldNotEditUserTableConfigEntry, innerException ) { }
	}
}
