/*
 * Serializable holder of a weekly work schedule's number and name together with an error type
 * value. The caller sets every property.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    [Serializable]
    public class NonImportableCalveMex5WeeklyWorkScheduleDto
    {
        public NonImportableCalveMex5WeeklyWorkScheduleDto()
        {
        }

        public long Number { get; set; }
        public string Name { get; set; }
        public NonImportableCalveMex5WeeklyWorkScheduleErrorType ErrorType { get; set; }
    }
}
