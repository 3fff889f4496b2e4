using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection {
    /// <summary>
    /// DTO, used to create a new VariableTimeAccountCorrection
    /// </summary>
    public class CalculationVariableTimeAccountCorrectionDto {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public CalculationVariableTimeAccountCorrectionDto() {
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
        /// the credited hours for the time booking correction
        /// </summary>
        public TimeSpan CreditedHours { get; set; }
    }
}
