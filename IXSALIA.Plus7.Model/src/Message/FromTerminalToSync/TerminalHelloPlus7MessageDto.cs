/*
 * Message in which a terminal reports its device type, serial number, IP address and version, all
 * as plain strings.
 */
namespace IXSALIA.Plus7.Model.Message.FromTerminalToSync
{
    public class TerminalHelloPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.TerminalHello;

        public string DeviceType { get; set; }
        public string SerialNumber { get; set; }
        public string IPAddress { get; set; }
        public string Version { get; set; }
    }
}
