using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto {
    /// <summary>
    /// Dto used to return a calculated automatic fixed time account correction for a staff
    /// </summary>
    public class CalculatedAutoFixedTimeAccountCorrectionDto : ICalculatedAutoTimeAccountCorrectionDto {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public CalculatedAutoFixedTimeAccountCorrectionDto() {
        }

        /// <summary>
        /// the id of the actual automatic fixed time account correction
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// the calculated balance for the actual automatic fixed time account correction
        /// </summary>
        public TimeSpan CreditedTimes { get; set; }

        /// <summary>
        /// the id of the staff the actual automatic fixed time account correction belongs to
        /// </summary>
        public long StaffId { get; set; }

        /// <summary>
        /// the working day the actual automatic fixed time account correction applies to
        /// </summary>
        public Date WorkingDay { get; set; }

        /// <summary>
        /// Constant kind marker, so callers can tell implementations of the shared interface apart.
        /// </summary>
        public AutoTimeAccountCorrectionType Type => AutoTimeAccountCorrectionType.Fixed;
    }
}
