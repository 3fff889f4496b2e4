/*
 * Serializable holder that names a daily work schedule together with the number and name of a
 * weekly work schedule and an error type. It has no copy method, so callers set every property.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Import.Error
{
    [Serializable]
    public class NonImportableDailyWorkScheduleDto
    {
        public NonImportableDailyWorkScheduleDto()
        {
        }

        public string Name { get; set; }
        public long WeeklyWorkScheduleNumber { get; set; }
        public string WeeklyWorkScheduleName { get; set; }
        public DailyWorkScheduleImportErrorType ErrorType { get; set; }
    }
}
