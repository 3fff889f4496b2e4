using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeModelCalendar
{
	/// <summary>
	/// A day of the time model calendar and the ids of the schedules that apply to it.
	/// </summary>
	[DataContract]
	public class WorkingDayOfTimeModelCalendarBindingModel
	{
		[DataMember(Name = nameof(Date))]
		public GetDateBindingModel Date { get; set; }

		[DataMember(Name = nameof(DailyWorkScheduleId))]
		public long? DailyWorkScheduleId { get; set; }

		[DataMember(Name = nameof(ShiftScheduleId))]
		public long? ShiftScheduleId { get; set; }

		[DataMember(Name = nameof(ShiftGroupId))]
		public long? ShiftGroupId { get; set; }

		[DataMember(Name = nameof(ShiftSequenceDefinitionId))]
		public long? ShiftSequenceDefinitionId { get; set; }

		[DataMember(Name = nameof(DailyShiftScheduleId))]
		public long? DailyShiftScheduleId { get; set; }
	}
}
