/*
 * Reports a missing mandatory overtime without naming which one.
 */
namespace IXSALIA.TMWeb.TMWebException.MandatoryOvertime {
	public class MandatoryOvertimeNotFoundException : TMWebBaseException {
		public MandatoryOvertimeNotFoundException() : base( ExceptionType.MandatoryOvertimeNotFoundException ) { }
	}
}
