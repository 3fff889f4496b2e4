/*
 * Serializable record of a weekly work schedule's number and name with an error type. Both values
 * can be copied from an ImportWeeklyWorkScheduleDto, and ErrorType is set separately.
 */
using System;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebModel.Import.Error
{
    [Serializable]
    public class NonImportableWeeklyWorkScheduleDto
    {
        public NonImportableWeeklyWorkScheduleDto()
        {
        }

        public NonImportableWeeklyWorkScheduleDto(ImportWeeklyWorkScheduleDto dto)
        {
            ImportImportWeeklyWorkScheduleDto(dto);
        }

        public long Number { get; set; }
        public string Name { get; set; }
        public WeeklyWorkScheduleImportErrorType ErrorType { get; set; }

        /// <summary>
        /// Copies only Number and Name and ignores the schedule's description and daily entries.
        /// ErrorType keeps its previous value.
        /// </summary>
        public void ImportImportWeeklyWorkScheduleDto(ImportWeeklyWorkScheduleDto dto)
        {
            CheckUtils.EnsureNotNull(dto);
            Number = dto.Number;
            Name = dto.Name;
        }
    }
}
