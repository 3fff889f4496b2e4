using System;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto {
    /// <summary>
    /// DTO, used to display an automatic variable time account correction
    /// </summary>
    public class AutoVariableTimeAccountCorrectionDto {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public AutoVariableTimeAccountCorrectionDto() {
        }

        /// <summary>
        /// the id of the automatic variable time account correction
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
        /// the working day the actual automatic variable time account correction applies to
        /// </summary>
        public Date WorkingDay { get; set; }

        /// <summary>
        /// the fixed balance for the automatic variable time account correction that is actually set
        /// </summary>
        public TimeSpan? CreditedTimes { get; set; }

        /// <summary>
        /// the comment for the actual automatic variable time account correction
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// the upper balance bound for the actual automatic variable time account correction
        /// </summary>
        public TimeSpan? UpperBalanceBound { get; set; }

        /// <summary>
        /// the lower balance bound for the actual automatic variable time account correction
        /// </summary>
        public TimeSpan? LowerBalanceBound { get; set; }

        /// <summary>
        /// the value, that will be added to the balance if the actual automatic variable time account correction is missing
        /// </summary>
        public TimeSpan DefinitionValue { get; set; }
    }
}
