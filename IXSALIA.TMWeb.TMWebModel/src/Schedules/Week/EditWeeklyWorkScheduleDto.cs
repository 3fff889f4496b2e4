/*
 * Holds the editable form of a weekly work schedule, where each weekday refers to its daily work
 * schedule by a nullable id rather than by object. Callers assign one id to one or several
 * weekdays through the two setter methods, the plural one looping over the singular one. The
 * assigned ids are read back as a flat list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Week
{
    public class EditWeeklyWorkScheduleDto
    {
        public EditWeeklyWorkScheduleDto()
        {
        }

        public long Id { get; set; }

        public long Number { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
        
        public long? MondayWorkScheduleId { get; set; }
        public long? TuesdayWorkScheduleId { get; set; }
        public long? WednesdayWorkScheduleId { get; set; }
        public long? ThursdayWorkScheduleId { get; set; }
        public long? FridayWorkScheduleId { get; set; }
        public long? SaturdayWorkScheduleId { get; set; }
        public long? SundayWorkScheduleId { get; set; }
        
        /// <summary>
        /// Builds a new list on each read, in Monday-to-Sunday order, and skips unassigned days. An
        /// id used on several days appears once per day, so the same id on Monday and Friday yields
        /// two entries.
        /// </summary>
        public IEnumerable<long> WorkScheduleIds =>
            (new long?[]
                {
                    MondayWorkScheduleId, TuesdayWorkScheduleId, WednesdayWorkScheduleId, ThursdayWorkScheduleId,
                    FridayWorkScheduleId, SaturdayWorkScheduleId, SundayWorkScheduleId
                }
            ).Where(x => x.HasValue).Select(x => x.Value).ToList();

        public ValidityPeriodPerWeekdayDto ValidityPeriodPerWeekday { get; set; }

        /// <summary>
        /// A null sequence fails the check before any day is changed. A repeated weekday just sets
        /// the same slot again.
        /// </summary>
        public void SetWorkScheduleOnDayOfWeeks(long dailyWorkScheduleId, IEnumerable<DayOfWeek> dayOfWeeksToAssign)
        {
            CheckUtils.EnsureNotNull(dayOfWeeksToAssign);

            foreach (var dayOfWeek in dayOfWeeksToAssign)
            {
                SetWorkScheduleOnDayOfWeek(dailyWorkScheduleId, dayOfWeek);
            }
        }

        public void SetWorkScheduleOnDayOfWeek(long dailyWorkScheduleId, DayOfWeek dayOfWeekToAssign)
        {
            // Only the seven DayOfWeek members have a slot. Any other value cast to DayOfWeek ends
            // in NotSupportedException and leaves every slot unchanged.
            switch (dayOfWeekToAssign)
            {
                case DayOfWeek.Monday:
                    MondayWorkScheduleId = dailyWorkScheduleId;
                    return;

                case DayOfWeek.Tuesday:
                    TuesdayWorkScheduleId = dailyWorkScheduleId;
                    return;

                case DayOfWeek.Wednesday:
                    WednesdayWorkScheduleId = dailyWorkScheduleId;
                    return;

                case DayOfWeek.Thursday:
                    ThursdayWorkScheduleId = dailyWorkScheduleId;
                    return;

                case DayOfWeek.Friday:
                    FridayWorkScheduleId = dailyWorkScheduleId;
                    return;

                case DayOfWeek.Saturday:
                    SaturdayWorkScheduleId = dailyWorkScheduleId;
                    return;

                case DayOfWeek.Sunday:
                    SundayWorkScheduleId = dailyWorkScheduleId;
                    return;

                default:
                    throw new NotSupportedException();
            }
        }
    }
}
