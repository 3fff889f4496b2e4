using System;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Holiday.Definition;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday {
    /// <summary>
    /// Dto used to return a calculated holiday time account correction for a staff
    /// </summary>
    public class CalculatedHolidayTimeAccountCorrectionDto {
        /// <summary>
        /// Parameterless constructor; HolidayDefinitions stays null until assigned.
        /// </summary>
        public CalculatedHolidayTimeAccountCorrectionDto() {
        }

        /// <summary>
        /// the calculated time account correction holiday value
        /// </summary>
        public TimeSpan Value { get; set; }

        /// <summary>
        /// the holiday definitions
        /// </summary>
        public IEnumerable<HolidayDefinitionDto> HolidayDefinitions { get; set; }
    }
}
