/*
 * Reports an invalid license type and carries no further data.
 */
namespace IXSALIA.TMWeb.TMWebException.License {
	public class LicenseTypeIsInvalidException : TMWebBaseException {
		public LicenseTypeIsInvalidException() : base( ExceptionType.LicenseTypeIsInvalidException ) { }
	}
}
