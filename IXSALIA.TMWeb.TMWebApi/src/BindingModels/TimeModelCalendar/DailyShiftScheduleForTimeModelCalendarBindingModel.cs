/*
 * Describes one daily shift schedule of a time model calendar. The calendar lists it once in its
 * DailyShiftSchedules, and its days point to it by Id.
 */
using System.Drawing;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeModelCalendar
{
	[DataContract]
	public class DailyShiftScheduleForTimeModelCalendarBindingModel
	{
		public DailyShiftScheduleForTimeModelCalendarBindingModel()
		{
		}

		public DailyShiftScheduleForTimeModelCalendarBindingModel(CalculationDailyShiftScheduleDto dailyShiftSchedule)
		{
			Id = dailyShiftSchedule.Id;
			Number = dailyShiftSchedule.Number;
			Name = dailyShiftSchedule.Name;
			ShortName = dailyShiftSchedule.ShortName;
			// A System.Drawing.Color struct, copied from the DTO and serialized with the rest of
			// the contract.
			Color = dailyShiftSchedule.Color;
			DailyWorkScheduleId = dailyShiftSchedule.DailyWorkScheduleId;
		}

		[DataMember(Name = nameof(Id))]
		public long Id { get; set; }

		[DataMember(Name = nameof(Number))]
		public long Number { get; set; }

		[DataMember(Name = nameof(Name))]
		public string Name { get; set; }

		[DataMember(Name = nameof(ShortName))]
		public string ShortName { get; set; }

		[DataMember(Name = nameof(Color))]
		public Color Color { get; set; }

		/// <summary>
		/// Null when the daily shift schedule has no daily work schedule; otherwise an Id to look
		/// up in the calendar's DailyWorkSchedules.
		/// </summary>
		[DataMember(Name = nameof(DailyWorkScheduleId))]
		public long? DailyWorkScheduleId { get; set; }
	}
}
