/*
 * Wraps a mail authentication failure and keeps the underlying exception as the inner exception.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.Mail {
	public class AuthenticationFailedException : TMWebBaseException {
		public AuthenticationFailedException( Exception innerException ) : base( ExceptionType.AuthenticationFailedException, innerException ) { }
	}
}
