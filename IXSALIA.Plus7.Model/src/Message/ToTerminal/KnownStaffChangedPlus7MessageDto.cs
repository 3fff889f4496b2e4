/*
 * Message describing a change to one known staff entry, with the change type and the new and old
 * staff records.
 */
using IXSALIA.Plus7.Model.Dto.Staff;

namespace IXSALIA.Plus7.Model.Message.ToTerminal
{
    public class KnownStaffChangedPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.KnownStaffChanged;

        public ChangeType ChangeType { get; set; }
        public KnownStaffSyncDto KnownStaff { get; set; }
        public KnownStaffSyncDto OldKnownStaff { get; set; }
    }
}
