namespace IXSALIA.TMWeb.TMWebException.License {
	/** <summary> Summary description for LicenseIsUnknownException. </summary> */
	public class LicenseIsUnknownException : TMWebBaseException {
		/// <summary>
		/// This carries only the type code.
		/// </summary>
		public LicenseIsUnknownException() : base( ExceptionType.LicenseIsUnknownException ) { }
	}
}
