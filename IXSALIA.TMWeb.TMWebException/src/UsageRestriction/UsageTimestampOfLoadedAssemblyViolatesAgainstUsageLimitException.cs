/*
 * Error of the program with a fixed type code; it has no message of its own and reports no
 * parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.UsageRestriction {
	public class UsageTimestampOfLoadedAssemblyViolatesAgainstUsageLimitException : TMWebBaseException {
		public UsageTimestampOfLoadedAssemblyViolatesAgainstUsageLimitException() : base( ExceptionType.UsageTimestampOfLoadedAssemblyViolatesAgainstUsageLimitException ) { }
	}
}
