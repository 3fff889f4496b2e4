/*
 * Error of the program carrying only its type code, no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.UserDocument {
	public class UserDocumentNotFoundException : TMWebBaseException {
		public UserDocumentNotFoundException() : base( ExceptionType.UserDocumentNotFoundException ) { }
	}
}
