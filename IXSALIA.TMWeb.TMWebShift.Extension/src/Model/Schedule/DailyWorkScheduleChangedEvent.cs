/*
 * Wraps a daily work schedule of a shift schedule in a change event; both constructors hand their
 * arguments unchanged to the generic base event.
 */
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule
{
	public class DailyWorkScheduleChangedEvent : DtoChangedEvent<DailyWorkScheduleOfShiftScheduleDto>
	{

		#region Konstruktoren

		public DailyWorkScheduleChangedEvent(ChangedEventType changedEvent, DailyWorkScheduleOfShiftScheduleDto dailyWorkSchedule)
			: base(changedEvent, dailyWorkSchedule)
		{

		}

		/// <summary>
		/// Takes the current schedule first and the previous one second, and passes them to the
		/// base in that order.
		/// </summary>
		public DailyWorkScheduleChangedEvent(DailyWorkScheduleOfShiftScheduleDto dailyWorkSchedule, DailyWorkScheduleOfShiftScheduleDto oldDailyWorkSchedule)
			: base(dailyWorkSchedule, oldDailyWorkSchedule)
		{

		}

		#endregion

	}
}
