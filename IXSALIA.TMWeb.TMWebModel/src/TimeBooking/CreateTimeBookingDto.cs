using System;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
    public class CreateTimeBookingDto {
		
		public CreateTimeBookingDto() { }

		/// <summary>
        /// the original booking origin, before it got modified when booked into database.
        /// </summary>
        public BookingOriginType Origin { get; set; }

        /// <summary>
        /// Staff the new booking is created for.
        /// </summary>
        public long StaffId { get; set; }
        
        /// <summary>
        /// Terminal time, server time and calculation time are carried separately; the calculation
        /// timestamp is the one used per working day.
        /// </summary>
        public DateTimeOffset ClientTimestamp { get; set; }

        public DateTimeOffset ServerTimestamp { get; set; }

        public DateTimeOffset CalculationTimestamp { get; set; }

        public BookingType BookingType { get; set; }
		
		/// <summary>
		/// Terminal the booking comes from.
		/// </summary>
		public long TerminalId { get; set; }

		/// <summary>
		/// contains the information if in case this booking is going to be booked 
		/// it is going to be booked with terminal internal staff as modifier. This information is needed for the creation
		/// of time booking modifications.
		/// </summary>
		public bool IsStaffCreatorOfBooking { get; set; }

	}
}
