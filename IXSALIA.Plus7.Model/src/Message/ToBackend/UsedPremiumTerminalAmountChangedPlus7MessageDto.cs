/*
 * Message carrying the current count of used premium terminals as an int.
 */
namespace IXSALIA.Plus7.Model.Message.ToBackend
{
    public class UsedPremiumTerminalAmountChangedPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.UsedPremiumTerminalAmountChanged;

        public int UsedPremiumTerminals { get; set; }
    }
}
