namespace IXSALIA.TMWeb.TMWebException.License {
	/// <summary> Summary description for NoValidMainLicenseException. </summary>
	public class NoValidMainLicenseException : TMWebBaseException {
		/// <summary>
		/// This carries only the type code.
		/// </summary>
		public NoValidMainLicenseException() : base( ExceptionType.NoValidMainLicenseException ) { }
	}
}
