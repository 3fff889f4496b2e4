/*
 * Wraps a shift group assignment DTO with the kind of change it went through, passing both
 * straight to the generic DTO change event.
 */
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment
{
	public class ShiftGroupAssignmentChangedEvent : DtoChangedEvent<GetShiftGroupAssignmentDto>
	{
		public ShiftGroupAssignmentChangedEvent(ChangedEventType changedEvent, GetShiftGroupAssignmentDto shiftGroupAssignment)
			: base(changedEvent, shiftGroupAssignment)
		{
		}
	}
}
