namespace IXSALIA.TMWeb.TMWebException.General {
	/// <summary>
	/// Summary description for NameIsAlreadyUsedException.
	/// </summary>
	public class NameIsAlreadyUsedException : TMWebBaseException {
		/// <summary>
		/// This carries only the type code.
		/// </summary>
		public NameIsAlreadyUsedException() : base( ExceptionType.NameIsAlreadyUsedException ) {}
	}
}
