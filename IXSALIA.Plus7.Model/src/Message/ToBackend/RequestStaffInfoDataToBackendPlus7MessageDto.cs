/*
 * Message asking the backend for staff info by transponder UID, also carrying the managed terminal
 * id required by IReceiverTerminalContainer.
 */
using IXSALIA.Plus7.Model.Dto.TimeBooking;

namespace IXSALIA.Plus7.Model.Message.ToBackend
{
    public class RequestStaffInfoDataToBackendPlus7MessageDto : Plus7MessageDto, ToTerminal.IReceiverTerminalContainer
    {
        public override Plus7MessageType Opcode => Plus7MessageType.RequestStaffInfoDataToBackend;

        public long ReceiverManagedTerminalId { get; set; }
        public UidDto UID { get; set; }
    }
}
