namespace IXSALIA.TMWeb.TMWebModel.TroubleBooking {

    /// <summary>
    /// DTO that represents a trouble booking from a user perspective if the trouble booking shall be edited.
    /// </summary>
    /// <typeparam name="BookingDtoT">type of the external time booking DTO 
    /// (e.g. the plus6 specific time booking in case of plus6 trouble bookings)</typeparam>
    public abstract class EditTroubleBookingDto<BookingDtoT> {

        protected EditTroubleBookingDto() {
        }

        /// <summary>
        /// Id of the trouble booking being edited; Booking holds the external terminal booking with
        /// the edited values.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// referenced booking that is beeing edited, e.g (replacement confirmation or delete trouble booking)
        /// </summary>
        public BookingDtoT Booking { get; set; }
        

    }
}
