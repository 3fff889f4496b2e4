using System;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection {
    /// <summary>
    /// DTO, used to display a variable time booking correction
    /// </summary>
    public class VariableTimeAccountCorrectionDto {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableTimeAccountCorrectionDto"/> class.
        /// </summary>
        public VariableTimeAccountCorrectionDto() {
        }

        /// <summary>
        /// the id of the variable time booking correction
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Created on demand by StaffId, so reading or writing StaffId makes this non-null.
        /// </summary>
        public StaffDto Staff { get; set; }

        /// <summary>
        /// the id of the staff the time booking correction belongs to
        /// </summary>
        public long StaffId {
            // Reading the id has a side effect: a null Staff is replaced by a new StaffDto, so the
            // result is that new object's default id.
            get {
                if (Staff == null) {
                    Staff = new StaffDto();
                }
                return Staff.Id;
            }
            // Setting the id alone creates a stub StaffDto that holds only the id, so deserialized
            // ids are not lost when Staff is absent.
            set {
                if (Staff == null) {
                    Staff = new StaffDto();
                }
                Staff.Id = value;
            }
        }

        /// <summary>
        /// the date on which the time booking correction is assigned to
        /// </summary>
        public Date WorkingDay { get; set; }

        /// <summary>
        /// the credited hours for the time booking correction
        /// </summary>
        public TimeSpan CreditedHours { get; set; }

        /// <summary>
        /// the comment for the time booking correction
        /// </summary>
        public string Comment { get; set; }
    }
}
