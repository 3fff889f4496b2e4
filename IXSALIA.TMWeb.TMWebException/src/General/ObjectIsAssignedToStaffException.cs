/*
 * Reports that an object is assigned to staff, with a message text supplied by the caller.
 */
namespace IXSALIA.TMWeb.TMWebException.General {
	/// <summary>
	/// Summary description for ObjectIsAssignedToStaffException.
	/// </summary>
	public class ObjectIsAssignedToStaffException : TMWebBaseException {
		public ObjectIsAssignedToStaffException( string message ) : base( ExceptionType.ObjectIsAssignedToStaffException, message ) {}
	}
}
