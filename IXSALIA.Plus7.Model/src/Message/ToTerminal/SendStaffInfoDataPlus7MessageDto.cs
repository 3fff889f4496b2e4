/*
 * Message sending staff info to a managed terminal. It carries a result type, the receiver
 * terminal id, and the aggregated StaffInfoSyncDto with every staff info section.
 */
using IXSALIA.Plus7.Model.Dto.StaffInfo;

namespace IXSALIA.Plus7.Model.Message.ToTerminal
{
    public class SendStaffInfoDataPlus7MessageDto : Plus7MessageDto, IReceiverTerminalContainer
    {
        public override Plus7MessageType Opcode => Plus7MessageType.SendStaffInfoData;

        public long ReceiverManagedTerminalId { get; set; }
        public SendStaffInfoResultType ResultType { get; set; }
        public StaffInfoSyncDto StaffInfo { get; set; }
    }
}
