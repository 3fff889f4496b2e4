namespace IXSALIA.TMWeb.TMWebException.Contract {
	/// <summary>
	/// Summary description for ContractNotValidException.
	/// </summary>
	public class ContractNotValidException : TMWebBaseException {
		/// <summary>
		/// This carries only the type code.
		/// </summary>
		public ContractNotValidException() : base( ExceptionType.ContractNotValid ) {}
	}
}
