/*
 * Message carrying the new number of assigned premium terminals as an int.
 */
namespace IXSALIA.Plus7.Model.Message.ToBackend
{
    public class AssignedPremiumTerminalAmountChangedPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.AssignedPremiumTerminalAmountChanged;

        public int Assigned { get; set; }
    }
}
