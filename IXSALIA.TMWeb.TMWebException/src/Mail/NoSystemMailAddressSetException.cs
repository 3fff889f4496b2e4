/*
 * Reports that no system mail address is set, and carries nothing else.
 */
namespace IXSALIA.TMWeb.TMWebException.Mail {
	public class NoSystemMailAddressSetException : TMWebBaseException {
		public NoSystemMailAddressSetException() : base( ExceptionType.NoSystemMailAddressSetException ) { }
	}
}
