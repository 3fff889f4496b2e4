/*
 * Message carrying a new premium terminal limit; the type fixes its Opcode.
 */
namespace IXSALIA.Plus7.Model.Message.FromBackendToSync
{
    public class PremiumTerminalLimitChangedPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.PremiumTerminalLimitChanged;

        public int Limit { get; set; }
    }
}
