namespace IXSALIA.TMWeb.TMWebException.General {
	/// <summary>
	/// Summary description for NumberIsAlreadyUsedException.
	/// </summary>
	public class NumberIsAlreadyUsedException : TMWebBaseException {
		/// <summary>
		/// This carries only the type code.
		/// </summary>
		public NumberIsAlreadyUsedException() : base( ExceptionType.NumberIsAlreadyUsedException ) {}
	}
}
