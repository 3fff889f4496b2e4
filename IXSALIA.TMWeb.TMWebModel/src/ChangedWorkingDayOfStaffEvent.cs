/*
 * Event data for a changed working day of one staff member; the new day may be null.
 */
using Newtonsoft.Json;

namespace IXSALIA.TMWeb.TMWebModel {
    public class ChangedWorkingDayOfStaffEvent {
        public ChangedWorkingDayOfStaffEvent() {
        }

        public long StaffId { get; set; }
        public Itenso.TimePeriod.Date? CurrentWorkingDay { get; set; }
    }
}
