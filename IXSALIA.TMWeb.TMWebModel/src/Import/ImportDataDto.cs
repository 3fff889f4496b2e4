using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Import
{
    /// <summary>
    /// Raw data to import, one collection per kind. Any of them may be null.
    /// </summary>
    public class ImportDataDto
    {
        public ImportDataDto()
        {
        }

        /// <summary>
        /// Gets or sets the staff data to be imported.
        /// </summary>
        public IEnumerable<ImportStaffDto> Staff { get; set; }

        /// <summary>
        /// Gets or sets the staff leave data to be imported.
        /// </summary>
        public IEnumerable<ImportStaffLeaveDto> StaffLeave { get; set; }

        /// <summary>
        /// Gets or sets the time booking data to be imported.
        /// </summary>
        public IEnumerable<ImportTimeBookingDto> TimeBookings { get; set; }

        /// <summary>
        /// Gets or sets the contract data to be imported.
        /// </summary>
        public IEnumerable<ImportContractDto> Contracts { get; set; }

        /// <summary>
        /// Gets or sets the contract assignment data to be imported.
        /// </summary>
        public IEnumerable<ImportContractAssignmentDto> ContractAssignments { get; set; }

        /// <summary>
        /// Gets or sets the weekly work schedule data to be imported.
        /// </summary>
        public IEnumerable<ImportWeeklyWorkScheduleDto> WeeklyWorkSchedules { get; set; }

        /// <summary>
        /// Get or sets the fixed time account correction data to be imported.
        /// </summary>
        public IEnumerable<ImportFixedTimeAccountCorrectionDto> FixedTimeAccountCorrections { get; set; }
    }
}
