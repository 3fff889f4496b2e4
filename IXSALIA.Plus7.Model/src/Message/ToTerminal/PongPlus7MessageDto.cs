/*
 * Carries no payload; it holds only its Pong opcode and transaction id.
 */
namespace IXSALIA.Plus7.Model.Message.ToTerminal
{
    public class PongPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.Pong;
    }
}
