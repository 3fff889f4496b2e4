using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeModelCalendar
{
	/// <summary>
	/// The time model calendar of a staff: its days, each pointing by id into the lists of schedules the days use (a schedule
	/// used by many days is listed once).
	/// </summary>
	[DataContract]
	public class TimeModelCalendarBindingModel
	{
		[DataMember(Name = nameof(WorkingDays))]
		public IEnumerable<WorkingDayOfTimeModelCalendarBindingModel> WorkingDays { get; set; }

		[DataMember(Name = nameof(DailyWorkSchedules))]
		public IEnumerable<GetDailyWorkScheduleForTimeModelCalendarBindingModel> DailyWorkSchedules { get; set; }

		[DataMember(Name = nameof(ShiftSchedules))]
		public IEnumerable<ShiftScheduleForTimeModelCalendarBindingModel> ShiftSchedules { get; set; }

		[DataMember(Name = nameof(ShiftGroups))]
		public IEnumerable<ShiftGroupForTimeModelCalendarBindingModel> ShiftGroups { get; set; }

		[DataMember(Name = nameof(ShiftSequenceDefinitions))]
		public IEnumerable<ShiftSequenceDefinitionForTimeModelCalendarBindingModel> ShiftSequenceDefinitions { get; set; }

		[DataMember(Name = nameof(DailyShiftSchedules))]
		public IEnumerable<DailyShiftScheduleForTimeModelCalendarBindingModel> DailyShiftSchedules { get; set; }
	}
}
