/*
 * Error of the program carrying only its fixed type code, no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.UserDocument {
	public class UserDocumentFileIsNotExistingException : TMWebBaseException {
		public UserDocumentFileIsNotExistingException() : base( ExceptionType.UserDocumentFileIsNotExistingException ) { }
	}
}
