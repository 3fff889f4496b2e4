/*
 * Message with two flags: whether the terminal is defined as premium and whether premium
 * functionality is usable.
 */
namespace IXSALIA.Plus7.Model.Message.ToTerminal
{
    public class PremiumStatusChangedPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.PremiumStatusChanged;

        public bool IsDefinedAsPremiumTerminal { get; set; }
        public bool IsPremiumFunctionalityUsable { get; set; }
    }
}
