using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday.Premium;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Premium {
    /// <summary>
    /// DTO, used to be the representation of a calculated premium time account correction
    /// </summary>
    public class PremiumTimeAccountCorrectionDto {
        
        /// <summary>
        /// Parameterless constructor for deserialization; no checks run on this path.
        /// </summary>
        public PremiumTimeAccountCorrectionDto() {}

        /// <summary>
        /// creates a new PremiumTimeAccountCorrectionDto using a CalculatedPremiumTimeAccountCorrectionDto
        /// </summary>
        public PremiumTimeAccountCorrectionDto(CalculatedPremiumTimeAccountCorrectionDto calculatedHolidayTimeAccountCorrectionDto, StaffDto staffDto, Date workingDay) {
            // Staff and day are assigned first; the import below can still throw on a null
            // calculated DTO.
            Staff = staffDto;
            WorkingDay = workingDay;
            // Copies value and premium definition from the calculated result.
            ImportCalculatedPremiumTimeAccountCorrectionDto(calculatedHolidayTimeAccountCorrectionDto);
        }

        /// <summary>
        /// the date on which the premium time account correction is assigned to
        /// </summary>
        public Date WorkingDay { get; set; }

        /// <summary>
        /// the staff the premium time account correction belongs to
        /// </summary>
        public StaffDto Staff { get; set; }

        /// <summary>
        /// the calculated time account correction value
        /// </summary>
        public TimeSpan Value { get; set; }

        /// <summary>
        /// the premium definition
        /// </summary>
        public PremiumDefinitionDto PremiumDefinition { get; set; }

        /// <summary>
        /// Throws for null; the premium definition is assigned by reference, not copied.
        /// </summary>
        private void ImportCalculatedPremiumTimeAccountCorrectionDto(CalculatedPremiumTimeAccountCorrectionDto dto) {
            CheckUtils.EnsureNotNull(dto);

            Value = dto.Value;
            PremiumDefinition = dto.PremiumDefinition;
        }
    }
}
