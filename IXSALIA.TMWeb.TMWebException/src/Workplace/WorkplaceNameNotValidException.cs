namespace IXSALIA.TMWeb.TMWebException.Workplace {
	/// <summary>
	/// Summary description for WorkplaceNameNotValidException.
	/// </summary>
	public class WorkplaceNameNotValidException : TMWebBaseException {
		/// <summary>
		/// This carries only the type code.
		/// </summary>
		public WorkplaceNameNotValidException() : base( ExceptionType.WorkplaceNameNotValid ) {}
	}
}
