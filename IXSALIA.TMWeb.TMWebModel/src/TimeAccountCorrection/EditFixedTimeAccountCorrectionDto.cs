using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection {
    /// <summary>
    /// DTO, used to edit a existing fixed time booking correction
    /// </summary>
    public class EditFixedTimeAccountCorrectionDto {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditFixedTimeAccountCorrectionDto"/> class.
        /// </summary>
        public EditFixedTimeAccountCorrectionDto() {
        }

        /// <summary>
        /// the id of the time booking correction that should be edited
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// the id of the staff the time booking correction will belong to
        /// </summary>
        public long StaffId { get; set; }

        /// <summary>
        /// the working day the time booking correction will be assigned to
        /// </summary>
        public Date WorkingDay { get; set; }

        /// <summary>
        /// the fixed balance for the time booking correction
        /// </summary>
        public TimeSpan FixedBalance { get; set; }

        /// <summary>
        /// the comment for the time booking correction
        /// </summary>
        public string Comment { get; set; }
    }
}
