namespace IXSALIA.TMWeb.TMWebException.Contract {
	/// <summary>
	/// Summary description for ContractNameNotValidException.
	/// </summary>
	public class ContractNameNotValidException : TMWebBaseException {
		/// <summary>
		/// This carries only the type code.
		/// </summary>
		public ContractNameNotValidException() : base( ExceptionType.ContractNameNotValid ) {}
	}
}
