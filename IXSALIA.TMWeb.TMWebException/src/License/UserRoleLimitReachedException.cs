namespace IXSALIA.TMWeb.TMWebException.License {
	/** <summary> Summary description for UserRoleLimitReachedException. </summary> */
	public class UserRoleLimitReachedException : TMWebBaseException {
		/// <summary>
		/// This carries only the type code.
		/// </summary>
		public UserRoleLimitReachedException() : base( ExceptionType.UserRoleLimitReachedException ) { }
	}
}
