using System;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
    /// <summary>
    /// Attendance pair over calculation bookings, carrying a separately computed Duration next to
    /// the inherited RawDuration.
    /// </summary>
    public class CalculationAttendanceTimeBookingPairDto : MinimumAttendanceTimeBookingPairDto<CalculationTimeBookingDto> {

        public CalculationAttendanceTimeBookingPairDto() {
        }

        /// <summary>
        /// duration between the calculation timestamps of the first and second <see cref="CalculationTimeBookingDto"/>.
        /// </summary>
        public TimeSpan Duration { get; set; }   
    }
}
