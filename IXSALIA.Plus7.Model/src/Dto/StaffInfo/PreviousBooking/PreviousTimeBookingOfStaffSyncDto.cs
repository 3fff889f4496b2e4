/*
 * Records a past time booking of a staff member: when it happened and which booking type it was.
 */
using System;
using IXSALIA.Plus7.Model.Dto.TimeBooking;

namespace IXSALIA.Plus7.Model.Dto.StaffInfo.PreviousBooking
{
    public class PreviousTimeBookingOfStaffSyncDto
    {
        public DateTimeOffset Timestamp { get; set; }
        public Plus7BookingType BookingType { get; set; }
    }
}
