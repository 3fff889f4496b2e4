using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection {
    /// <summary>
    /// DTO, used to create a new FixedTimeAccountCorrection
    /// </summary>
    public class CreateFixedTimeAccountCorrectionDto {
        /// <summary>
        /// Parameterless constructor for deserialization; Comment stays null unless provided.
        /// </summary>
        public CreateFixedTimeAccountCorrectionDto() {
        }

        /// <summary>
        /// the id of the staff the time booking correction will belong to
        /// </summary>
        public long StaffId { get; set; }

        /// <summary>
        /// the working day the time booking correction will be assigned to
        /// </summary>
        public Date WorkingDay { get; set; }

        /// <summary>
        /// the fixed balance for the TAC
        /// </summary>
        public TimeSpan FixedBalance { get; set; }

        /// <summary>
        /// the comment for the TAC
        /// </summary>
        public string Comment { get; set; }
    }
}
