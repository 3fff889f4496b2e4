namespace IXSALIA.TMWeb.TMWebException.License {
	/** <summary> Summary description for StaffRoleLimitReachedException. </summary> */
	public class StaffRoleLimitReachedException : TMWebBaseException {
		/// <summary>
		/// This carries only the type code.
		/// </summary>
		public StaffRoleLimitReachedException() : base( ExceptionType.StaffRoleLimitReachedException ) { }
	}
}
