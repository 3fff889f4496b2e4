/*
 * Minimal time booking view with staff, booking type, origin and relevant timestamp. It has no id
 * and no calculation timestamp.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
    public class BasicTimeBookingDto {
        
        public BasicTimeBookingDto() {
        }

        public BasicStaffDto Staff { get; set; }

        public BookingType BookingType { get; set; }

        public DateTimeOffset RelevantTimestamp { get; set; }

        public BookingOriginType Origin { get; set; }
    }
}
