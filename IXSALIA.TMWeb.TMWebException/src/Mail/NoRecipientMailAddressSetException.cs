/*
 * Reports that no recipient mail address is set; it holds no data.
 */
namespace IXSALIA.TMWeb.TMWebException.Mail {
	public class NoRecipientMailAddressSetException : TMWebBaseException {
		public NoRecipientMailAddressSetException() : base( ExceptionType.NoRecipientMailAddressSetException ) { }
	}
}
