using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;

namespace IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7 {
    /// <summary>
    /// represents a plus7 time booking that is going to be booked  into the TimeManagement database
    /// </summary>
    public class AnalysedPlus7TimeBookingDto : AnalysedTimeBookingDto<TMWebPlus7TimeBookingDto> {

        public AnalysedPlus7TimeBookingDto() {

        }

        /// <summary>
        /// Staff resolved for the plus7 booking; null when no staff could be matched, typically
        /// alongside a trouble type.
        /// </summary>
        public long? StaffId { get; set; }
        
        /// <summary>
        /// The plus7 booking type translated to the TMWeb booking type; null while no translation
        /// is set.
        /// </summary>
        public BookingType? TMWebBookingType { get; set; }
        
    }
}
