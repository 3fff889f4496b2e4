/*
 * Message reporting a new connection state, taken from CalvemexWebConnectionStateType.
 */
namespace IXSALIA.Plus7.Model.Message.ToTerminal
{
    public class CalvemexWebConnectionStateChangedPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.CalvemexWebConnectionStateChanged;

        public CalvemexWebConnectionStateType NewState { get; set; }
    }
}
