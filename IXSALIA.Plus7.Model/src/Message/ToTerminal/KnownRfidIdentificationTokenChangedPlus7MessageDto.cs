/*
 * Deprecated message describing a change to one RFID token; the new and the old token are both
 * nullable longs.
 */
namespace IXSALIA.Plus7.Model.Message.ToTerminal
{
    [DeprecatedSyncApi]
    public class KnownRfidIdentificationTokenChangedPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.KnownRfidIdentificationTokenChanged;

        public ChangeType ChangeType { get; set; }
        public long? RfidIdentificationToken { get; set; }
        public long? OldRfidIdentificationToken { get; set; }
    }
}
