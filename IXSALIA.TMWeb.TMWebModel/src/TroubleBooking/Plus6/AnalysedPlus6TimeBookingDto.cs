using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;

namespace IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6 {
    /// <summary>
    /// represents a time booking that is going to be booked  into the TimeManagement database
    /// </summary>
    public class AnalysedPlus6TimeBookingDto : AnalysedTimeBookingDto<Plus6TimeBookingDto> {
        /// <summary>
        /// Analysed plus6 booking; it is bookable only if the inherited TroubleType stays null.
        /// </summary>
        public AnalysedPlus6TimeBookingDto() {

        }
    }
}
