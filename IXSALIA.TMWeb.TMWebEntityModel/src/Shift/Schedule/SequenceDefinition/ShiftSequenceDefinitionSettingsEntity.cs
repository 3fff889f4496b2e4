/*
 * Maps per-schedule settings that choose which daily shift applies on selected weekdays and on
 * holidays of a region, each with its own intersection type. The row shares its key with the
 * owning shift schedule, so there is one settings row per schedule. ToCalculationDto turns each
 * enabled block into a nested DTO and each disabled block into null. Calculation code tells the
 * two apart by a null check.
 */
using System;
using IXSALIA.TMWeb.TMWebEntityModel.Holiday;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings;

namespace IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.SequenceDefinition
{
    [System.ComponentModel.DataAnnotations.Schema.Table("ShiftSequenceDefinitionSettings")]
    public class ShiftSequenceDefinitionSettingsEntity
    {
        public ShiftScheduleEntity ShiftSchedule { get; set; }
        /// <summary>
        /// ShiftScheduleId is both this table's primary key and the foreign key to ShiftSchedule.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key, System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(ShiftSchedule))]
        public long ShiftScheduleId { get; set; }

        /// <summary>
        /// When false, the day flags and the weekday daily shift below are left out of the
        /// calculation DTO.
        /// </summary>
        public bool AreWeekdaySettingsEnabled { get; set; }
        public bool Monday { get; set; }
        public bool Tuesday { get; set; }
        public bool Wednesday { get; set; }
        public bool Thursday { get; set; }
        public bool Friday { get; set; }
        public bool Saturday { get; set; }
        public bool Sunday { get; set; }
        public DailyShiftScheduleEntity WeekdayDailyShiftSchedule { get; set; }
        public Int64? WeekdayDailyShiftScheduleId { get; set; }
        public ShiftCalenderDayIntersectionType WeekdayIntersectionType { get; set; }
        
        public bool AreHolidaySettingsEnabled { get; set; }
        public DailyShiftScheduleEntity HolidayDailyShiftSchedule { get; set; }
        public Int64? HolidayDailyShiftScheduleId { get; set; }
        public ShiftCalenderDayIntersectionType HolidayIntersectionType { get; set; }
        public virtual HolidayRegionEntity HolidayRegion { get; set; }
        public long? HolidayRegionId { get; set; }

        public CalculationShiftSequenceDefinitionSettingsDto ToCalculationDto()
        {
            return new CalculationShiftSequenceDefinitionSettingsDto
            {
                ShiftScheduleId = ShiftScheduleId,
                Weekdays = AreWeekdaySettingsEnabled ?
                    new CalculationShiftSequenceDefinitionWeekdaySettingsDto
                    {
                        Friday = Friday,
                        DailyShiftScheduleId = WeekdayDailyShiftScheduleId.Value,
                        IntersectionType = WeekdayIntersectionType,
                        Monday = Monday,
                        Saturday = Saturday,
                        Sunday = Sunday,
                        Thursday = Thursday,
                        Tuesday = Tuesday,
                        Wednesday = Wednesday
                    } :
                    null,
                Holidays = AreHolidaySettingsEnabled ?
                    new CalculationShiftSequenceDefinitionHolidaySettingsDto
                    {
                        DailyShiftScheduleId = HolidayDailyShiftScheduleId.Value,
                        IntersectionType = HolidayIntersectionType,
                        HolidayRegionId = HolidayRegionId.Value
                    } :
                    null
            };
        }
    }
}
