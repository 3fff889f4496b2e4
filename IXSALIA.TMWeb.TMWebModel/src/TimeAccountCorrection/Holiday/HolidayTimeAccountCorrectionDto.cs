using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Holiday.Definition;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday {
    /// <summary>
    /// DTO, used to return a holiday time account correction for a staff
    /// </summary>
    public class HolidayTimeAccountCorrectionDto {

        /// <summary>
        /// Parameterless constructor for deserialization; no checks run on this path.
        /// </summary>
        public HolidayTimeAccountCorrectionDto() { }

        /// <summary>
        /// creates a new HolidayTimeAccountCorrectionDto using a CalculatedHolidayTimeAccountCorrectionDto
        /// </summary>
        public HolidayTimeAccountCorrectionDto(CalculatedHolidayTimeAccountCorrectionDto calculatedHolidayTimeAccountCorrectionDto, StaffDto staffDto, Date workingDay) {
            // Staff and day are assigned first; the import below can still throw on a null
            // calculated DTO.
            Staff = staffDto;
            WorkingDay = workingDay;
            // Copies value and holiday definitions from the calculated result.
            ImportCalculatedHolidayTimeAccountCorrectionDto(calculatedHolidayTimeAccountCorrectionDto);
        }

        /// <summary>
        /// the date on which the holiday time account correction is assigned to
        /// </summary>
        public Date WorkingDay { get; set; }

        /// <summary>
        /// the staff the holiday time account correction belongs to
        /// </summary>
        public StaffDto Staff { get; set; }

        /// <summary>
        /// the calculated time account correction holiday value
        /// </summary>
        public TimeSpan Value { get; set; }

        /// <summary>
        /// the holiday definitions
        /// </summary>
        public IEnumerable<HolidayDefinitionDto> HolidayDefinitions { get; set; }

        /// <summary>
        /// Throws for null; the definitions sequence is shared with the source, not copied.
        /// </summary>
        private void ImportCalculatedHolidayTimeAccountCorrectionDto(CalculatedHolidayTimeAccountCorrectionDto dto) {
            CheckUtils.EnsureNotNull(dto);

            Value = dto.Value;
            // The source list is shared, so changes to it show up in this DTO too.
            HolidayDefinitions = dto.HolidayDefinitions;
        }
    }
}
