/*
 * Error of the program that wraps the causing exception as its inner exception, with no message of
 * its own.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.TimeBalance {
	public class CouldNotUpdateTimeBalanceEntryException : TMWebBaseException {
		public CouldNotUpdateTimeBalanceEntryException( Exception innerException ) : base( ExceptionType.CouldNotUpdateTimeBalanceEntryException, innerException ) { }
	}
}
