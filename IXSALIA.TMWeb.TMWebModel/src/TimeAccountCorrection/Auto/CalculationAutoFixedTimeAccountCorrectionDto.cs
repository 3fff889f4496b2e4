using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto {
    /// <summary>
    /// DTO, used by the calculation for an automatic fixed time account correction
    /// </summary>
    public class CalculationAutoFixedTimeAccountCorrectionDto {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public CalculationAutoFixedTimeAccountCorrectionDto() {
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

        /// <summary>
        /// the value of the correction as defined in the contract
        /// </summary>
        public TimeSpan DefinitionValue { get; set; }

        /// <summary>
        /// the upper balance bound; a balance at or below it is not corrected
        /// </summary>
        public TimeSpan? UpperBalanceBound { get; set; }

        /// <summary>
        /// the setting, whether negative balances should be cleared before applying the value
        /// </summary>
        public bool IncludingNegativeValues { get; set; }
    }
}
