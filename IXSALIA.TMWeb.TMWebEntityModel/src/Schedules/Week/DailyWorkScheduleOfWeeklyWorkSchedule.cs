/*
 * Extends DailyWorkScheduleBase with the id of the weekly work schedule that owns the day, and
 * maps to and from DailyWorkScheduleOfWeeklyWorkScheduleDto. The base constructor and
 * ToDailyWorkScheduleDto do the shared conversion in both directions; this class adds only
 * WeeklyWorkScheduleId on each side.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Week
{
    /// <summary>
    /// A daily work schedule that belongs to one weekly work schedule.
    /// </summary>
    public class DailyWorkScheduleOfWeeklyWorkSchedule : DailyWorkScheduleBase
    {
        public DailyWorkScheduleOfWeeklyWorkSchedule()
        {
        }

        /// <summary>
        /// base(dto) runs first.
        /// </summary>
        public DailyWorkScheduleOfWeeklyWorkSchedule(DailyWorkScheduleOfWeeklyWorkScheduleDto dto)
            : base(dto)
        {
            // dto is read here without a null check.
            WeeklyWorkScheduleId = dto.WeeklyWorkScheduleId;
        }

        public long WeeklyWorkScheduleId { get; set; }

        /// <summary>
        /// The foreign key ties the owning weekly schedule to WeeklyWorkScheduleId.
        /// </summary>
        [ForeignKey(nameof(WeeklyWorkScheduleId))]
        public virtual WeeklyWorkSchedule WeeklyWorkSchedule { get; set; }

        public DailyWorkScheduleOfWeeklyWorkScheduleDto ToDto()
        {
            // The shared fields are built once by the base class.
            var dailyWorkSchedule = ToDailyWorkScheduleDto();

            // Each shared field is copied by name into the weekly DTO, so a field added to the
            // shared DTO must also be added here or it is dropped.
            return new DailyWorkScheduleOfWeeklyWorkScheduleDto
            {
                Id = dailyWorkSchedule.Id,
                Name = dailyWorkSchedule.Name,
                IsWorkingDay = dailyWorkSchedule.IsWorkingDay,
                IsEvaluatingOnNonWorkingDay = dailyWorkSchedule.IsEvaluatingOnNonWorkingDay,
                AllocatedTime = dailyWorkSchedule.AllocatedTime,
                CreditedTimeForAbsencesAndHolidays = dailyWorkSchedule.CreditedTimeForAbsencesAndHolidays,
                WorkingTimePeriods = dailyWorkSchedule.WorkingTimePeriods,
                OverallBreakSettings = dailyWorkSchedule.OverallBreakSettings,
                DefinedFixedBreaks = dailyWorkSchedule.DefinedFixedBreaks,
                DefinedFlexibleBreaks = dailyWorkSchedule.DefinedFlexibleBreaks,
                DefinedWorkingHoursDependingBreaks = dailyWorkSchedule.DefinedWorkingHoursDependingBreaks,
                DefinedWorkingDayBreaks = dailyWorkSchedule.DefinedWorkingDayBreaks,
                ViolationSettings = dailyWorkSchedule.ViolationSettings,
                MaximumCreditedHoursSettings = dailyWorkSchedule.MaximumCreditedHoursSettings,
                WeeklyWorkScheduleId = WeeklyWorkScheduleId
            };
        }
    }
}
