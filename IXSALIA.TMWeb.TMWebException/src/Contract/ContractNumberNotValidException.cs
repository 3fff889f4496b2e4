namespace IXSALIA.TMWeb.TMWebException.Contract {
	/// <summary>
	/// Summary description for ContractNumberNotValidException.
	/// </summary>
	public class ContractNumberNotValidException : TMWebBaseException {
		/// <summary>
		/// This carries only the type code.
		/// </summary>
		public ContractNumberNotValidException() : base( ExceptionType.ContractNumberNotValid ) {}
	}
}
