/*
 * Reports license information that has been tampered with, identified only by its exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.License {
	/** <summary> Summary description for LicenseInformationTamperedWithException. </summary> */
	public class LicenseInformationTamperedWithException : TMWebBaseException {
		public LicenseInformationTamperedWithException() : base( ExceptionType.LicenseInformationTamperedWithException ) { }
	}
}
