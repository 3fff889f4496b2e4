/*
 * Event for changed staff leave information; it passes the kind of change and the data to the
 * base.
 */
namespace IXSALIA.TMWeb.TMWebModel.Leave
{
    public class StaffLeaveInformationChangedEvent : DtoChangedEvent<StaffLeaveInformationDto>
    {
        public StaffLeaveInformationChangedEvent(ChangedEventType changedEvent, StaffLeaveInformationDto staffLeaveInformation)
            : base(changedEvent, staffLeaveInformation)
        {
        }
    }
}
