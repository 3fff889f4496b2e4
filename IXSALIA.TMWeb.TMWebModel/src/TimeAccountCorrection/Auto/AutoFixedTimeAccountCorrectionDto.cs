using System;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto {
    /// <summary>
    /// DTO, used to display an automatic fixed time account correction
    /// </summary>
    public class AutoFixedTimeAccountCorrectionDto {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public AutoFixedTimeAccountCorrectionDto() {
        }

        /// <summary>
        /// the id of the automatic fixed time account correction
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
        /// the working day the actual automatic fixed time account correction applies to
        /// </summary>
        public Date WorkingDay { get; set; }

        /// <summary>
        /// the fixed balance for the automatic fixed time account correction that is actually set
        /// </summary>
        public TimeSpan? CreditedTimes { get; set; }

        /// <summary>
        /// the comment for the actual automatic fixed time account correction
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// the upper balance bound for the actual automatic fixed time account correction
        /// </summary>
        public TimeSpan? UpperBalanceBound { get; set; }

        /// <summary>
        /// the value, that will be used by the calculation if the actual automatic fixed time account correction is missing
        /// </summary>
        public TimeSpan DefinitionValue { get; set; }

        /// <summary>
        /// the setting, whether negative balances should be cleared before applying the value
        /// </summary>
        public bool IncludingNegativeValues { get; set; }
    }
}
