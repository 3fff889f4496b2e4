/*
 * Describes one time booking by its id, timestamp, booking type and the transponder UID attached
 * to it.
 */
using System;

namespace IXSALIA.Plus7.Model.Dto.TimeBooking
{
    public class SendTimeBookingToSyncDto
    {
        public long Id { get; set; }
        public DateTimeOffset BookingTimestamp { get; set; }
        public Plus7BookingType BookingType { get; set; }

        public UidDto UID { get; set; }
    }
}
