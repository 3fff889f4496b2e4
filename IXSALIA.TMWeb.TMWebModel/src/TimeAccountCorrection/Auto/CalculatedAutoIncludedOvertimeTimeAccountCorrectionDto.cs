using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto {
    /// <summary>
    /// Dto used to return an calculated automatic included overtime time account correction for a staff
    /// </summary>
    public class CalculatedAutoIncludedOvertimeTimeAccountCorrectionDto : ICalculatedAutoTimeAccountCorrectionDto {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public CalculatedAutoIncludedOvertimeTimeAccountCorrectionDto() {
        }

        /// <summary>
        /// the id of the actual automatic included overtime time account correction
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// the calculated balance for the actual automatic included overtime time account correction
        /// </summary>
        public TimeSpan CreditedTimes { get; set; }

        /// <summary>
        /// the id of the staff the actual automatic included overtime time account correction belongs to
        /// </summary>
        public long StaffId { get; set; }

        /// <summary>
        /// the working day the actual automatic included overtime time account correction applies to
        /// </summary>
        public Date WorkingDay { get; set; }

        /// <summary>
        /// Constant kind marker that separates this from the fixed and variable corrections.
        /// </summary>
        public AutoTimeAccountCorrectionType Type => AutoTimeAccountCorrectionType.IncludedOvertime;
    }
}
