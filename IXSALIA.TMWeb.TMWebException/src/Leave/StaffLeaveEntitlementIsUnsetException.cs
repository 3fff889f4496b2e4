/*
 * Reports that a staff member's leave entitlement is not set; it carries no further data.
 */
namespace IXSALIA.TMWeb.TMWebException.Leave {
	/** <summary> Summary description for StaffLeaveEntitlementIsUnsetException. </summary> */
	public class StaffLeaveEntitlementIsUnsetException : TMWebBaseException {
		public StaffLeaveEntitlementIsUnsetException() : base( ExceptionType.StaffLeaveEntitlementIsUnsetException ) { }
	}
}
