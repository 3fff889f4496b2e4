/*
 * Notification carrying the updated working-time status of a staff member, which is set through
 * the constructor.
 */
namespace IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus {
    public class WorkingTimeStatusChangedEvent {
        public WorkingTimeStatusChangedEvent(WorkingTimeStatusWithStaffInformationDto updatedWorkingTimeStatus) {
            UpdatedWorkingTimeStatus = updatedWorkingTimeStatus;
        }

        public WorkingTimeStatusWithStaffInformationDto UpdatedWorkingTimeStatus { get; set; }
    }
}
