/*
 * Serializable description of a weekly work schedule for import: a number, name and description,
 * validity periods per weekday, a sequence of daily work schedules, and one optional long for each
 * day from Monday to Sunday.
 */
using System;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;

namespace IXSALIA.TMWeb.TMWebModel.Import
{
    [Serializable]
    public class ImportWeeklyWorkScheduleDto
    {
        public ImportWeeklyWorkScheduleDto()
        {
        }

        public long Number { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ValidityPeriodPerWeekdayDto ValidityPeriodPerWeekday { get; set; }
        public IEnumerable<ImportDailyWorkScheduleDto> DailyWorkSchedules { get; set; }
        /// <summary>
        /// Each weekday holds an optional long. Nothing in this class ties these values to the
        /// entries of DailyWorkSchedules, so whoever fills the object keeps them consistent.
        /// </summary>
        public long? MondayWorkSchedule { get; set; }
        public long? TuesdayWorkSchedule { get; set; }
        public long? WednesdayWorkSchedule { get; set; }
        public long? ThursdayWorkSchedule { get; set; }
        public long? FridayWorkSchedule { get; set; }
        public long? SaturdayWorkSchedule { get; set; }
        public long? SundayWorkSchedule { get; set; }
    }
}
