using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto {
    /// <summary>
    /// DTO, used by the calculation for an automatic included overtime time account correction
    /// </summary>
    public class CalculationAutoIncludedOvertimeTimeAccountCorrectionDto {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public CalculationAutoIncludedOvertimeTimeAccountCorrectionDto() {
        }

        /// <summary>
        /// the id of the automatic time account correction
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// the id of the staff the time account correction belongs to
        /// </summary>
        public long StaffId { get; set; }

        /// <summary>
        /// the working day the time account correction applies to
        /// </summary>
        public Date WorkingDay { get; set; }
    }
}
