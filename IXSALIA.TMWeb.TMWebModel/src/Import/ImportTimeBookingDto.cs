/*
 * Plain data holder for one time booking: a staff number, a booking type, a DateTimeOffset
 * timestamp that keeps its UTC offset, and flags for whether the booking was edited and whether
 * the staff member created it.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Import
{
    public class ImportTimeBookingDto
    {
        public ImportTimeBookingDto()
        {
        }

        public long StaffNumber { get; set; }
        public BookingType BookingType { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        public bool IsEdited { get; set; }
        public bool IsStaffCreatorOfBooking { get; set; }
    }
}
