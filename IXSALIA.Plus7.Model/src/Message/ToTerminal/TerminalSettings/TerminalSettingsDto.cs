/*
 * Terminal settings: a menu code string, the staff info view settings, and whether extended
 * booking confirmations are shown.
 */
using IXSALIA.Plus7.Model.Message.ToTerminal.TerminalSettings.StaffInfo;

namespace IXSALIA.Plus7.Model.Message.ToTerminal.TerminalSettings
{
    public class TerminalSettingsDto
    {
        public string MenuCode { get; set; }
        public StaffInfoSettingsDto StaffInfoSettings { get; set; }
        public bool IsShowingExtendedBookingConfirmation { get; set; }
    }
}
