using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebException.TimeBooking {
	/// <summary>
	/// Carries the bookings that could be gathered, so a caller can still hand out the partial
	/// result. The cause is the last failure of a single staff member.
	/// </summary>
	public class CouldNotGetTimeBookingsForCostUnitException : TMWebBaseException {
		public CouldNotGetTimeBookingsForCostUnitException( TMWebBaseException innerException, IEnumerable<object> timeBookingsOfCostUnit ) : base( ExceptionType.CouldNotGetTimeBookingsForCostUnit, innerException ) {
			TimeBookingsOfCostUnit = timeBookingsOfCostUnit;
		}

		public IEnumerable<object> TimeBookingsOfCostUnit { get; }
	}
}
