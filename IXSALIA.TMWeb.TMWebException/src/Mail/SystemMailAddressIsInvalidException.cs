/*
 * Reports an invalid system mail address; both constructors end in the one that takes an optional
 * inner exception.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.Mail {
	public class SystemMailAddressIsInvalidException : TMWebBaseException {
		public SystemMailAddressIsInvalidException() : this( null ) { }

		public SystemMailAddressIsInvalidException( Exception innerException ) : base( ExceptionType.SystemMailAddressIsInvalidException, innerException ) { }
	}
}
