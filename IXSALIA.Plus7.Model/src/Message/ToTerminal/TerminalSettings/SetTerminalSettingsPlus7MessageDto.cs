/*
 * Message that pushes a whole TerminalSettingsDto, which holds the menu code and the staff info
 * view settings.
 */
namespace IXSALIA.Plus7.Model.Message.ToTerminal.TerminalSettings
{
    public class SetTerminalSettingsPlus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.SetTerminalSettings;

        public TerminalSettingsDto Settings { get; set; }
    }
}
