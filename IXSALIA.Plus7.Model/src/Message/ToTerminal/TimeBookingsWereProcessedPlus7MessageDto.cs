/*
 * Message sending per-booking success results to a managed terminal through
 * IReceiverTerminalContainer; each result is tied to a booking by its TimeBookingId.
 */
namespace IXSALIA.Plus7.Model.Message.ToTerminal
{
    public class TimeBookingsWereProcessedPlus7MessageDto : Plus7MessageDto, IReceiverTerminalContainer
    {
        public override Plus7MessageType Opcode => Plus7MessageType.TimeBookingsWereProcessed;

        public TimeBookingProcessingResultDto[] Results { get; set; }

        public long ReceiverManagedTerminalId { get; set; }
    }
}
