/*
 * A DtoChangedEvent over GetShiftGroupDto for shift groups, whose constructors only forward to the
 * base.
 */
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group
{
    public class ShiftGroupChangedEvent : DtoChangedEvent<GetShiftGroupDto>
    {
        public ShiftGroupChangedEvent(ChangedEventType changedEvent, GetShiftGroupDto shiftGroup)
            : base(changedEvent, shiftGroup)
        {
        }

        /// <summary>
        /// The new group comes first and the old group second, both passed through unchanged.
        /// </summary>
        public ShiftGroupChangedEvent(GetShiftGroupDto shiftGroup, GetShiftGroupDto oldShiftGroup)
            : base(shiftGroup, oldShiftGroup)
        {
        }
    }
}
