using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto {
    /// <summary>
    /// DTO, used by the calculation for an automatic variable time account correction
    /// </summary>
    public class CalculationAutoVariableTimeAccountCorrectionDto {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public CalculationAutoVariableTimeAccountCorrectionDto() {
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
        /// the lower balance bound the correction does not go below
        /// </summary>
        public TimeSpan? LowerBalanceBound { get; set; }
    }
}
