/*
 * Carries no payload beyond its opcode and transaction id.
 */
namespace IXSALIA.Plus7.Model.Message.FromTerminalToSync
{
    public class RequestTerminalDataPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.RequestTerminalData;
    }
}
