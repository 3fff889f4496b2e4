/*
 * Staff-specific change event; both constructors pass their arguments unchanged to the generic DTO
 * change event base.
 */
namespace IXSALIA.TMWeb.TMWebModel.Staff
{
    public class StaffChangedEvent : DtoChangedEvent<StaffDto>
    {
        public StaffChangedEvent(ChangedEventType changedEvent, StaffDto staff)
            : base(changedEvent, staff)
        {
        }

        public StaffChangedEvent(StaffDto staff, StaffDto oldStaff)
            : base(staff, oldStaff)
        {
        }
    }
}
