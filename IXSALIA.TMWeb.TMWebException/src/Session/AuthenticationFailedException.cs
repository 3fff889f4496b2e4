namespace IXSALIA.TMWeb.TMWebException.Session {
	/// <summary>
	/// Summary description for AuthenticationFailedException.
	/// </summary>
	public class AuthenticationFailedException : TMWebBaseException {
		/// <summary>
		/// This has no message or inner exception, only the type code.
		/// </summary>
		public AuthenticationFailedException() : base( ExceptionType.AuthenticationFailedException ) {}
	}
}
