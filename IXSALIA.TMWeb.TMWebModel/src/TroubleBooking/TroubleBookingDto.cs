using System;

namespace IXSALIA.TMWeb.TMWebModel.TroubleBooking {
    /// <summary>
    /// DTO that represents a trouble booking from a user perspective if the trouble booking shall be edited.
    /// </summary>
    /// <typeparam name="BookingDtoT">type of the external time booking DTO 
    /// (e.g. the plus6 specific time booking in case of plus6 trouble bookings)</typeparam>
    public abstract class TroubleBookingDto<BookingDtoT> {
        protected TroubleBookingDto() {
        }

        /// <summary>
        /// The id of the referenced trouble booking dto, which is 0 if it is not associated with an missing trouble booking
        /// </summary>
        public long Id { get; set; }
        
        /// <summary>
        /// Set by each derived constructor, so a plus6 or plus7 trouble booking always starts with
        /// the matching type.
        /// </summary>
        public TroubleBookingType TroubleBookingType { get; set; }

        public DateTime Transferred { get; set; }
        
        /// <summary>
        /// Not nullable here: a trouble booking always carries the reason it could not be booked.
        /// </summary>
        public TroubleType TroubleType { get; set; }

        public BookingDtoT Booking { get; set; }
    }
}
