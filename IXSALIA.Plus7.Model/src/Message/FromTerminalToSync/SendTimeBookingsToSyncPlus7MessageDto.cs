/*
 * Message carrying an array of time bookings; each entry holds its own id, timestamp, type and
 * UID.
 */
using IXSALIA.Plus7.Model.Dto.TimeBooking;

namespace IXSALIA.Plus7.Model.Message.FromTerminalToSync
{
    public class SendTimeBookingsToSyncPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.SendTimeBookingsToSync;

        public SendTimeBookingToSyncDto[] TimeBookings { get; set; }
    }
}
