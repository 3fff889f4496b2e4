using System;

namespace IXSALIA.TMWeb.TMWebException.UserTableConfig {
	/// <summary>
	/// The cause travels as the inner exception, so a caller can tell a missing user from a missing entry.
	/// </summary>
	public class CouldNotGetUserTableConfigEntryException : TMWebBaseException {
		public CouldNotGetUserTableConfigEntryException( Exception innerException ) : base( ExceptionType.CouldNotGetUserTableConfigEntry, innerException ) { }
	}
}
