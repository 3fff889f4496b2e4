/*
 * Describes one daily work schedule of a time model calendar, copied from its DTO. It is listed
 * once in the calendar's DailyWorkSchedules, and each day refers to it by Id.
 */
using System;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeModelCalendar
{
	[DataContract]
	public class GetDailyWorkScheduleForTimeModelCalendarBindingModel
	{
		public GetDailyWorkScheduleForTimeModelCalendarBindingModel()
		{
		}

		public GetDailyWorkScheduleForTimeModelCalendarBindingModel(DailyWorkScheduleDto dailyWorkSchedule)
		{
			Id = dailyWorkSchedule.Id;
			Name = dailyWorkSchedule.Name;
			IsWorkingDay = dailyWorkSchedule.IsWorkingDay;
			AllocatedTime = dailyWorkSchedule.AllocatedTime;
		}

		[DataMember(Name = nameof(Id))]
		public long Id { get; set; }

		[DataMember(Name = nameof(Name))]
		public string Name { get; set; }

		[DataMember(Name = nameof(IsWorkingDay))]
		public bool IsWorkingDay { get; set; }

		/// <summary>
		/// A non-nullable TimeSpan, so the answer always holds a value.
		/// </summary>
		[DataMember(Name = nameof(AllocatedTime))]
		public TimeSpan AllocatedTime { get; set; }
	}
}
