/*
 * Describes one shift schedule of a time model calendar, copied from its DTO. The calendar lists
 * it once, and days, shift groups and shift sequence definitions refer to its Id.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeModelCalendar
{
	[DataContract]
	public class ShiftScheduleForTimeModelCalendarBindingModel
	{
		public ShiftScheduleForTimeModelCalendarBindingModel()
		{
		}

		public ShiftScheduleForTimeModelCalendarBindingModel(CalculationShiftScheduleDto shiftSchedule)
		{
			Id = shiftSchedule.Id;
			Number = shiftSchedule.Number;
			Name = shiftSchedule.Name;
		}

		[DataMember(Name = nameof(Id))]
		public long Id { get; set; }

		[DataMember(Name = nameof(Number))]
		public long Number { get; set; }

		[DataMember(Name = nameof(Name))]
		public string Name { get; set; }
	}
}
