using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto {
    /// <summary>
    /// DTO, used to create an automatic fixed time account correction
    /// </summary>
    public class CreateAutoFixedTimeAccountCorrectionDto {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public CreateAutoFixedTimeAccountCorrectionDto() {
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
        /// the credited times; null until calculated
        /// </summary>
        public TimeSpan? CreditedTimes { get; set; }

        /// <summary>
        /// the upper balance bound; a balance at or below it is not corrected
        /// </summary>
        public TimeSpan? UpperBalanceBound { get; set; }

        /// <summary>
        /// the lower balance bound the correction does not go below
        /// </summary>
        public TimeSpan? LowerBalanceBound { get; set; }

        /// <summary>
        /// the comment for the time account correction
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// the value of the correction as defined in the contract
        /// </summary>
        public TimeSpan DefinitionValue { get; set; }

        /// <summary>
        /// the setting, whether negative balances should be cleared before applying the value
        /// </summary>
        public bool IncludingNegativeValues { get; set; }
    }
}
