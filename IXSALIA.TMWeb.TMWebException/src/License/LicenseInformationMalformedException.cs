namespace IXSALIA.TMWeb.TMWebException.License {
	/** <summary> Summary description for LicenseInformationMalformedException. </summary> */
	public class LicenseInformationMalformedException : TMWebBaseException {
		/// <summary>
		/// This carries only the type code.
		/// </summary>
		public LicenseInformationMalformedException() : base( ExceptionType.LicenseInformationMalformedException ) { }
	}
}
