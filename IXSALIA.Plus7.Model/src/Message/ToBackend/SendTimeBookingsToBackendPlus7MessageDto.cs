/*
 * Message carrying time bookings that each include a terminal id, plus the receiving managed
 * terminal id required by IReceiverTerminalContainer.
 */
using IXSALIA.Plus7.Model.Dto.TimeBooking;

namespace IXSALIA.Plus7.Model.Message.ToBackend
{
    public class SendTimeBookingsToBackendPlus7MessageDto : Plus7MessageDto, ToTerminal.IReceiverTerminalContainer
    {
        public override Plus7MessageType Opcode => Plus7MessageType.SendTimeBookingsToBackend;

        public SendTimeBookingToBackendDto[] TimeBookings { get; set; }

        public long ReceiverManagedTerminalId { get; set; }
    }
}
