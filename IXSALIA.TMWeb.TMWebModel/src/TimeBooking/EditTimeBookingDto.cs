using System;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
	/// <summary>
	/// this dto is the optional high level operation dto that is used for editing a existing time booking
	/// </summary>
	public class EditTimeBookingDto {

		public EditTimeBookingDto() {
		}

		/// <summary>
		/// Id of the existing booking to edit.
		/// </summary>
		public long Id { get; set; }

		/// <summary>
        /// the original booking origin, before it got modified when booked into database.
        /// </summary>
        public BookingOriginType Origin { get; set; }

        public long StaffId { get; set; }
        
        /// <summary>
        /// New timestamp used for per day calculation.
        /// </summary>
        public DateTimeOffset CalculationTimestamp { get; set; }

        public BookingType BookingType { get; set; }
		
		/// <summary>
		/// Declared as int here, while the other booking DTOs use long for the terminal id.
		/// </summary>
		public int TerminalId { get; set; }

	}
}
