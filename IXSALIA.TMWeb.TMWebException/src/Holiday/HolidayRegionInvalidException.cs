namespace IXSALIA.TMWeb.TMWebException.Holiday {
	/** <summary> Summary description for HolidayRegionInvalidException. </summary> */
	public class HolidayRegionInvalidException : TMWebBaseException {
		/// <summary>
		/// The caller supplies the message text.
		/// </summary>
		public HolidayRegionInvalidException( string message ) : base( ExceptionType.HolidayRegionInvalidException, message ) { }
	}
}
