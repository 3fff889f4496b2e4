/*
 * Deprecated message describing a change to one NFC token, with the change type and the new and
 * old token strings.
 */
namespace IXSALIA.Plus7.Model.Message.ToTerminal
{
    [DeprecatedSyncApi]
    public class KnownNfcIdentificationTokenChangedPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.KnownNfcIdentificationTokenChanged;

        public ChangeType ChangeType { get; set; }
        public string NfcIdentificationToken { get; set; }
        public string OldNfcIdentificationToken { get; set; }
    }
}
