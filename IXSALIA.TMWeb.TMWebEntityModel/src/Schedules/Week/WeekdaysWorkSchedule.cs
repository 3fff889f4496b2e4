/*
 * Holds seven nullable foreign keys, Monday through Sunday, each paired with a navigation to a
 * DailyWorkScheduleOfWeeklyWorkSchedule. A null id means the weekday has no daily schedule.
 * Nothing here stops several weekdays from pointing at the same daily schedule.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Week
{
    /// <summary>
    /// Which daily work schedule of a weekly work schedule applies on each weekday (none when
    /// null); it shares the weekly work schedule's key and is deleted with it.
    /// </summary>
    public class WeekdaysWorkSchedule
    {
        /// <summary>
        /// The row's own key.
        /// </summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Each id is nullable, so the relation is optional and a weekday can be cleared without
        /// deleting its daily schedule.
        /// </summary>
        public long? MondayWorkScheduleId { get; set; }

        /// <summary>
        /// Each ForeignKey attribute names its own id, which keeps the seven relations to the same
        /// entity type apart.
        /// </summary>
        [ForeignKey(nameof(MondayWorkScheduleId))]
        public virtual DailyWorkScheduleOfWeeklyWorkSchedule MondayWorkSchedule { get; set; }

        public long? TuesdayWorkScheduleId { get; set; }

        [ForeignKey(nameof(TuesdayWorkScheduleId))]
        public virtual DailyWorkScheduleOfWeeklyWorkSchedule TuesdayWorkSchedule { get; set; }

        public long? WednesdayWorkScheduleId { get; set; }

        [ForeignKey(nameof(WednesdayWorkScheduleId))]
        public virtual DailyWorkScheduleOfWeeklyWorkSchedule WednesdayWorkSchedule { get; set; }

        public long? ThursdayWorkScheduleId { get; set; }

        [ForeignKey(nameof(ThursdayWorkScheduleId))]
        public virtual DailyWorkScheduleOfWeeklyWorkSchedule ThursdayWorkSchedule { get; set; }

        public long? FridayWorkScheduleId { get; set; }

        [ForeignKey(nameof(FridayWorkScheduleId))]
        public virtual DailyWorkScheduleOfWeeklyWorkSchedule FridayWorkSchedule { get; set; }

        public long? SaturdayWorkScheduleId { get; set; }

        [ForeignKey(nameof(SaturdayWorkScheduleId))]
        public virtual DailyWorkScheduleOfWeeklyWorkSchedule SaturdayWorkSchedule { get; set; }

        public long? SundayWorkScheduleId { get; set; }

        [ForeignKey(nameof(SundayWorkScheduleId))]
        public virtual DailyWorkScheduleOfWeeklyWorkSchedule SundayWorkSchedule { get; set; }
    }
}
