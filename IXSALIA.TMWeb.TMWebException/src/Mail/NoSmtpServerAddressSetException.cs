/*
 * Reports that no SMTP server address is set; no data is kept.
 */
namespace IXSALIA.TMWeb.TMWebException.Mail {
	public class NoSmtpServerAddressSetException : TMWebBaseException {
		public NoSmtpServerAddressSetException() : base( ExceptionType.NoSmtpServerAddressSetException ) { }
	}
}
