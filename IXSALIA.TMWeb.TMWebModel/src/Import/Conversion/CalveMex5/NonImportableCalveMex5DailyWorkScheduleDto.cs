/*
 * Serializable data holder that pairs a daily work schedule's name and external number with an
 * error type value, all set by the caller.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    [Serializable]
    public class NonImportableCalveMex5DailyWorkScheduleDto
    {
        public NonImportableCalveMex5DailyWorkScheduleDto()
        {
        }

        public string Name { get; set; }
        public long ExternalNumber { get; set; }
        public NonImportableCalveMex5DailyWorkScheduleErrorType ErrorType { get; set; }
    }
}
