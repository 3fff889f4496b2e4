/*
 * Reports an invalid leave days declaration and writes the value into the message in the current
 * culture's number format.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.Leave {
	/** <summary> Summary description for LeaveDaysDeclarationIsInvalidException. </summary> */
	public class LeaveDaysDeclarationIsInvalidException : TMWebBaseException {
		public LeaveDaysDeclarationIsInvalidException( Double leaveDays ) : base( ExceptionType.LeaveDaysDeclarationIsInvalidException, String.Format( "the declaration of leave days is invalid: {0}", leaveDays ) ) { }
	}
}
