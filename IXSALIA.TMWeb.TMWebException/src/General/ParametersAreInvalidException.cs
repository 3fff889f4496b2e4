/*
 * Reports invalid parameters, with the explanatory message text supplied by the caller.
 */
namespace IXSALIA.TMWeb.TMWebException.General {
	/// <summary>
	/// Summary description for ParametersAreInvalidException.
	/// </summary>
	public class ParametersAreInvalidException : TMWebBaseException {
		public ParametersAreInvalidException( string message ) : base( ExceptionType.ParametersAreInvalidException, message ) {}
	}
}
