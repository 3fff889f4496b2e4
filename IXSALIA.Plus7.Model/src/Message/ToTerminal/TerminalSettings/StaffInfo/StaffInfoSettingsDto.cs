/*
 * Wraps the visibility switches for the staff info views.
 */
namespace IXSALIA.Plus7.Model.Message.ToTerminal.TerminalSettings.StaffInfo
{
    public class StaffInfoSettingsDto
    {
        public StaffInfoViewVisibilityDto ViewVisibility { get; set; }
    }
}
