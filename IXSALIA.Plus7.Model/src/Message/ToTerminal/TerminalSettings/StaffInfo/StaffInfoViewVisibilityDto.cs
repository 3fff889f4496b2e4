/*
 * Holds one visibility flag per staff info view. Seven flags share names with StaffInfoSyncDto
 * sections, while Summary and SumsOfMonth have no section of the same name.
 */
namespace IXSALIA.Plus7.Model.Message.ToTerminal.TerminalSettings.StaffInfo
{
    public class StaffInfoViewVisibilityDto
    {
        public bool Summary { get; set; }
        public bool Leave { get; set; }
        public bool SumsOfMonth { get; set; }
        public bool TimeAccount { get; set; }
        public bool BookedWorkingTimes { get; set; }
        public bool PreviousTimeBookings { get; set; }
        public bool CreditedWorkingTimes { get; set; }
        public bool LastWorkingDay { get; set; }
        public bool CurrentWorkingDay { get; set; }
    }
}
