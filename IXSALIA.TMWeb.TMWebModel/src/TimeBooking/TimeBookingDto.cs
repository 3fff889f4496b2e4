using System;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Utils;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
    /// <summary>
    /// Serializable, so every type stored in its fields must be serializable as well.
    /// </summary>
    [Serializable]
    public class TimeBookingDto : CalculationTimeBookingDto {

        public TimeBookingDto() {
        }
        
        /// <summary>
        /// Database unique id of a time booking. The Ids of all created time bookings are descending.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Time booking belongs to staffs with this id.
        /// </summary>
		public StaffDto Staff { get; set; }

        /// <summary>
        /// Reads 0 when no staff is attached; setting it creates a staff object on demand and
        /// writes only its Id.
        /// </summary>
        public override long StaffId {
            get => this.Staff?.Id ?? 0;
	        set {
		        if (this.Staff == null) {
			        this.Staff = new StaffDto();
		        }
		        
		        this.Staff.Id = value;
	        }
        }

        /// <summary>
        /// Timestamp when time booking created on terminal.
        /// </summary>
        public DateTimeOffset ClientTimestamp { get; set; }

        /// <summary>
        /// Timestamp when time booking created on server.
        /// Required for checking if server timestamp of booking pairs must be recalculated.
        /// </summary>
        public DateTimeOffset ServerTimestamp { get; set; }

        /// <summary>
        /// The timestamp that is used for UI representation. 
        /// Has exactly same value as client timestamp in case of synchronous time bookings.
        /// Client timestamp has been created at another time than relevant timestamp in case of asynchronous time bookings.
        /// </summary>
        public DateTimeOffset RelevantTimestamp { get; set; }

        /// <summary>
        /// <see cref="CalculationTimeBookingDto.CalculationTimestamp"/>
        /// </summary>
        public override DateTimeOffset CalculationTimestamp {
            // Reading converts the relevant timestamp, while writing stores the value unconverted,
            // so a value read back can differ from the one written.
            get => RelevantTimestamp.ToCalculationTimestamp();
            set => RelevantTimestamp = value;
        }

        /// <summary>
        /// Corresponding terminal id of a time booking in the case that the time booking was created by a IXSALIA terminal. 
        /// Contains -1 if the time booking grid is modified.
        /// </summary>
        public long TerminalId { get; set; }

        /// <summary>
        /// Edit and delete markers; a deleted booking is no longer editable.
        /// </summary>
        public bool IsEdited { get; set; }

        public bool IsDeleted { get; set; }

	    public bool IsStaffCreatorOfBooking { get; set; }

		/// <summary>
		/// Only deletion blocks editing; an already edited booking stays editable.
		/// </summary>
		public bool IsEditable => !this.IsDeleted;
		
    }
}
