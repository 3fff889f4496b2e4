/*
 * Full sync message that sends the list of known staff, each with ids, names and tokens.
 */
using System.Collections.Generic;
using IXSALIA.Plus7.Model.Dto.Staff;

namespace IXSALIA.Plus7.Model.Message.ToTerminal
{
    public class FullSyncV2Plus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.FullSyncV2;

        public IEnumerable<KnownStaffSyncDto> KnownStaff { get; set; }
    }
}
