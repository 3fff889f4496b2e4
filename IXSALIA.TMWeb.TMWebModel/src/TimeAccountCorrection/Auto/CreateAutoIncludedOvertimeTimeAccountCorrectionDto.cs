using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto {
    /// <summary>
    /// DTO, used to create an automatic included overtime time account correction
    /// </summary>
    public class CreateAutoIncludedOvertimeTimeAccountCorrectionDto {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public CreateAutoIncludedOvertimeTimeAccountCorrectionDto() {
        }

        /// <summary>
        /// the id of the staff the time account correction belongs to
        /// </summary>
        public long StaffId { get; set; }

        /// <summary>
        /// the working day the time account correction applies to
        /// </summary>
        public Date WorkingDay { get; set; }

        /// <summary>
        /// the comment for the time account correction
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// the credited working times; null until calculated
        /// </summary>
        public TimeSpan? CreditedWorkingTimes { get; set; }
    }
}
