/*
 * Describes one shift group of a time model calendar. It is listed once in the calendar's
 * ShiftGroups, and the days refer to it by Id.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeModelCalendar
{
	[DataContract]
	public class ShiftGroupForTimeModelCalendarBindingModel
	{
		public ShiftGroupForTimeModelCalendarBindingModel()
		{
		}

		public ShiftGroupForTimeModelCalendarBindingModel(CalculationShiftGroupDto shiftGroup)
		{
			Id = shiftGroup.Id;
			Number = shiftGroup.Number;
			Name = shiftGroup.Name;
			ShiftScheduleId = shiftGroup.ShiftScheduleId;
		}

		[DataMember(Name = nameof(Id))]
		public long Id { get; set; }

		[DataMember(Name = nameof(Number))]
		public long Number { get; set; }

		[DataMember(Name = nameof(Name))]
		public string Name { get; set; }

		/// <summary>
		/// Links the group to its shift schedule in the calendar's ShiftSchedules. It is not
		/// nullable, so every group names one.
		/// </summary>
		[DataMember(Name = nameof(ShiftScheduleId))]
		public long ShiftScheduleId { get; set; }
	}
}
