/*
 * Reports that the main license is not activated, with a fixed message.
 */
namespace IXSALIA.TMWeb.TMWebException.License {
	public class MainLicenseNotActivatedException : TMWebBaseException {
		public MainLicenseNotActivatedException() : base( ExceptionType.MainLicenseNotActivatedException, "the main license is not activated" ) { }
	}
}
