/*
 * Event data saying that one staff member's evaluation month changed, identified by StaffId and
 * carrying the new month definition.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.User.Authentification;
using IXSALIA.TMWeb.TMWebModel.User.License;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using Newtonsoft.Json;

namespace IXSALIA.TMWeb.TMWebModel {
    public class ChangedEvaluationMonthOfStaffEvent {
        public ChangedEvaluationMonthOfStaffEvent() {
        }

        public long StaffId { get; set; }
        public MonthDefinitionDto CurrentMonth { get; set; }
    }
}
