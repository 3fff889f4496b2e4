/*
 * One booking in a time balance list pair: its calculation timestamp, booking type, and flags for
 * supplemented, edited and staff-created bookings.
 */
using System;

using IXSALIA.TMWeb.TMWebExporter.Model.TimeBooking;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList
{
    public class TimeBookingOfTimeBalanceListDto
    {
        public TimeBookingOfTimeBalanceListDto()
        {
        }

        /// <summary>
        /// RawDuration subtracts these timestamps when the pair has no adjustment.
        /// </summary>
        public DateTimeOffset CalculationTimestamp { get; set; }

        public BookingType BookingType { get; set; }

        public bool IsSupplemented { get; set; }

        public bool IsEdited { get; set; }

        public bool IsStaffCreatorOfBooking { get; set; }
    }
}
