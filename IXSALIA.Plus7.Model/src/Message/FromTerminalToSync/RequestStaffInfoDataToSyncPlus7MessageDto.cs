/*
 * Message asking for staff info data, keyed only by a transponder UID.
 */
using IXSALIA.Plus7.Model.Dto.TimeBooking;

namespace IXSALIA.Plus7.Model.Message.FromTerminalToSync
{
    public class RequestStaffInfoDataToSyncPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.RequestStaffInfoDataToSync;

        public UidDto UID { get; set; }
    }
}
