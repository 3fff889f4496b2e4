/*
 * Carries no payload; it holds only its Ping opcode and the inherited transaction id.
 */
namespace IXSALIA.Plus7.Model.Message.FromTerminalToSync
{
    public class PingPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.Ping;
    }
}
