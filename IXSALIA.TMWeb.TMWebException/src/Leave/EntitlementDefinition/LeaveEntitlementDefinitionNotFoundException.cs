/*
 * Reports a missing leave entitlement definition, identified only by its exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.Leave.EntitlementDefinition {
	public class LeaveEntitlementDefinitionNotFoundException : TMWebBaseException {
		public LeaveEntitlementDefinitionNotFoundException() : base( ExceptionType.LeaveEntitlementDefinitionNotFoundException ) { }
	}
}
