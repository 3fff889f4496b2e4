namespace IXSALIA.TMWeb.TMWebException.Import {
	/// <summary>
	/// Summary description for ImportFileInvalidException.
	/// </summary>
	public class ImportFileInvalidException : TMWebBaseException {
		/// <summary>
		/// This carries only the type code.
		/// </summary>
		public ImportFileInvalidException() : base( ExceptionType.ImportFileInvalidException ) { }
	}
}
