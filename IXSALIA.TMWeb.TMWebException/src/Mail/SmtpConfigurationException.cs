/*
 * Reports an SMTP configuration error; the parameterless constructor passes null, so the causing
 * exception is optional.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.Mail {
	public class SmtpConfigurationException : TMWebBaseException {
		public SmtpConfigurationException( Exception innerException ) : base( ExceptionType.SmtpConfigurationException, innerException ) { }

		public SmtpConfigurationException() : this( null ) { }
	}
}
