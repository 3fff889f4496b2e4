/*
 * Wraps a StaffGroupStaffAssignmentDto together with the kind of change, passing both unchanged to
 * the generic DtoChangedEvent base.
 */
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
    public class StaffGroupStaffAssignmentChangedEvent : DtoChangedEvent<StaffGroupStaffAssignmentDto>
    {
        public StaffGroupStaffAssignmentChangedEvent(ChangedEventType changedEvent, StaffGroupStaffAssignmentDto staffGroupStaffAssignment) : base(changedEvent, staffGroupStaffAssignment)
        {
        }
    }
}
