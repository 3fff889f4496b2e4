using System;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto {
    /// <summary>
    /// DTO, used to display an automatic included overtime time account correction
    /// </summary>
    public class AutoIncludedOvertimeTimeAccountCorrectionDto {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public AutoIncludedOvertimeTimeAccountCorrectionDto() {
        }

        /// <summary>
        /// the id of the automatic included overtime time account correction
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// the staff the time account correction belongs to
        /// </summary>
        public StaffDto Staff { get; set; }

        /// <summary>
        /// gets the id of the staff
        /// </summary>
        public long StaffId => Staff?.Id ?? 0;

        /// <summary>
        /// the working day the actual automatic included overtime time account correction applies to
        /// </summary>
        public Date WorkingDay { get; set; }

        /// <summary>
        /// the fixed balance for the automatic included overtime time account correction that is actually set
        /// </summary>
        public TimeSpan? CreditedTimes { get; set; }

        /// <summary>
        /// the comment for the actual automatic variable included overtime correction
        /// </summary>
        public string Comment { get; set; }
    }
}
