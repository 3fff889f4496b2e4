using System;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection {
    /// <summary>
    /// DTO, used to display a fixed time booking correction
    /// </summary>
    public class FixedTimeAccountCorrectionDto {
        /// <summary>
        /// Empty constructor required for deserialization by Newtonsoft.Json
        /// </summary>
        public FixedTimeAccountCorrectionDto() {
        }

        /// <summary>
        /// the id of the fixed time booking correction
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// the staff the time booking correction belongs to
        /// </summary>
        public virtual StaffDto Staff { get; set; }

        /// <summary>
        /// gets the id of the staff
        /// </summary>
        public long StaffId => Staff == null ? throw new InvalidOperationException("staff must be set") : Staff.Id;

        /// <summary>
        /// the working day the time booking correction is assigned to
        /// </summary>
        public Date WorkingDay { get; set; }

        /// <summary>
        ///  the fixed balance for the time booking correction
        /// </summary>
        public TimeSpan FixedBalance { get; set; }

        /// <summary>
        /// the comment for the time booking correction
        /// </summary>
        public string Comment { get; set; }
    }
}
