namespace IXSALIA.TMWeb.TMWebModel.TroubleBooking {
    
    /// <summary>
    /// represents a time booking that is going to be booked  into the TimeManagement database
    /// </summary>
    /// <typeparam name="TimeBookingDtoT">the type of the associated time booking that is intended to be booked</typeparam>
    public abstract class AnalysedTimeBookingDto<TimeBookingDtoT> {

        protected AnalysedTimeBookingDto() {
        }

        public TimeBookingDtoT Booking { get; set; }

        /// <summary>
        /// A booking counts as trouble free exactly when no trouble type is set, so clearing
        /// TroubleType marks it bookable.
        /// </summary>
        public bool IsTroubleFree =>
            !TroubleType.HasValue;

        public TroubleType? TroubleType { get; set; }

    }
}
