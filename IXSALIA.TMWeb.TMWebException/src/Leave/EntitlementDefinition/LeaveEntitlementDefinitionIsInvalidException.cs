/*
 * Reports an invalid leave entitlement definition, identified only by its exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.Leave.EntitlementDefinition {
	public class LeaveEntitlementDefinitionIsInvalidException : TMWebBaseException {
		public LeaveEntitlementDefinitionIsInvalidException() : base( ExceptionType.LeaveEntitlementDefinitionIsInvalidException ) { }
	}
}
