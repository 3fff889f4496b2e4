/*
 * Collects, per category, the items of an export the conversion could not import, plus a count of
 * time booking pairs with unknown staff and a flag for the global program parameters.
 * AreAnyErrorsAvailable folds all of these into one yes or no.
 */
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    public class CalveMex5ExportFileConversionErrorsDto
    {
        public IEnumerable<NonImportableCalveMex5StaffDto> NonImportableStaff { get; set; }
        public IEnumerable<CalveMex5StaffWithNonImportableTimeBookingPairsDto> StaffWithNonImportableTimeBookingPairs { get; set; }
        public int AmountOfNonImportableTimeBookingPairsOfUnknownStaff { get; set; }
        public IEnumerable<NonImportableCalveMex5WeeklyWorkScheduleDto> NonImportableCalveMex5WeeklyWorkSchedules { get; set; }
        public IEnumerable<NonImportableCalveMex5DailyWorkScheduleDto> NonImportableCalveMex5DailyWorkSchedules { get; set; }
        public bool? AreGlobalProgramParametersAvailable { get; set; }
        public IEnumerable<NonImportableCalveMex5StaffLeaveDto> NonImportableCalveMex5StaffLeaveInformation { get; set; }
        public IEnumerable<NonImportableCalveMex5FixedTimeAccountCorrectionDto> NonImportableCalveMex5FixedTimeAccountCorrections { get; set; }

        /// <summary>
        /// Null collections count as empty, so a DTO with nothing set reports no errors. The
        /// parameters flag is an error only when it is explicitly false; null counts as no error.
        /// The unknown-staff count matters only above zero.
        /// </summary>
        public bool AreAnyErrorsAvailable()
        {
            return
                (NonImportableStaff?.Any() ?? false) ||
                (StaffWithNonImportableTimeBookingPairs?.Any() ?? false) ||
                AmountOfNonImportableTimeBookingPairsOfUnknownStaff > 0 ||
                (NonImportableCalveMex5WeeklyWorkSchedules?.Any() ?? false) ||
                (NonImportableCalveMex5DailyWorkSchedules?.Any() ?? false) ||
                (AreGlobalProgramParametersAvailable.HasValue && !AreGlobalProgramParametersAvailable.Value) ||
                (NonImportableCalveMex5StaffLeaveInformation?.Any() ?? false) ||
                (NonImportableCalveMex5FixedTimeAccountCorrections?.Any() ?? false);
        }
    }
}
