/*
 * Carries no payload; the opcode alone states the request.
 */
namespace IXSALIA.Plus7.Model.Message.ToBackend
{
    public class RequestFullSyncPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.RequestFullSync;
    }
}
