/*
 * Reports a license serial number that does not match; no data is kept.
 */
namespace IXSALIA.TMWeb.TMWebException.License {
	public class LicenseSerialNumberNotMatchingException : TMWebBaseException {
		public LicenseSerialNumberNotMatchingException() : base( ExceptionType.LicenseSerialNumberNotMatchingException ) { }
	}
}
