/*
 * Wraps a shift schedule DTO in a change event; one constructor takes an explicit change type with
 * the DTO, the other the new and old DTO, and each passes its arguments unchanged to the base.
 */
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule
{

	public class ShiftScheduleChangedEvent : DtoChangedEvent<ShiftScheduleDto>
	{

		#region Konstruktoren

		public ShiftScheduleChangedEvent(ChangedEventType changedEvent, ShiftScheduleDto shiftSchedule)
			: base(changedEvent, shiftSchedule)
		{

		}

		public ShiftScheduleChangedEvent(ShiftScheduleDto shiftSchedule, ShiftScheduleDto oldShiftSchedule)
			: base(shiftSchedule, oldShiftSchedule)
		{

		}

		#endregion

	}
}
