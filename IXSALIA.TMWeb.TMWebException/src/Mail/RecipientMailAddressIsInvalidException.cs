/*
 * Reports an invalid recipient mail address; the parameterless constructor passes null, so the
 * inner exception is optional.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.Mail {
	public class RecipientMailAddressIsInvalidException : TMWebBaseException {
		public RecipientMailAddressIsInvalidException( Exception innerException ) : base( ExceptionType.RecipientMailAddressIsInvalidException, innerException ) { }

		public RecipientMailAddressIsInvalidException() : this( null ) { }
	}
}
