using System;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
    public class CalculationTimeBookingDto {

        public CalculationTimeBookingDto() {
        }

        /// <summary>
        /// Virtual so TimeBookingDto can derive the staff id from its staff object.
        /// </summary>
        public virtual long StaffId { get; set; }

        public BookingType BookingType { get; set; }

        /// <summary>
        /// The calculation timestamp of the time booking. 
        /// It represents the timestamp that is considered for per day calculation in TimeAdmin.
        /// </summary>
        public virtual DateTimeOffset CalculationTimestamp { get; set; }

        public BookingOriginType Origin { get; set; }

	    public bool IsSupplemented { get; set; }

	    /// <summary>
	    /// True only for the Generated origin; every other origin counts as not generated.
	    /// </summary>
	    public bool IsGenerated {
		    get {
			    switch (Origin) {
				    case BookingOriginType.Generated:
					    return true;

				    default:
					    return false;
			    }
		    }
	    }

	    public override string ToString() {
		    // Prints the timestamp in UTC so log lines stay comparable across time zones.
		    return $"{BookingType} - {this.CalculationTimestamp.UtcDateTime} (UTC) - Staff: {this.StaffId}";
	    }
    }
}
