using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;

namespace IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7 {
    /// <summary>
    /// DTO that represents a plus7 trouble booking from a user perspective if the plus7 trouble booking shall be edited.
    /// </summary>
    public class EditPlus7TroubleBookingDto : EditTroubleBookingDto<TMWebPlus7TimeBookingDto> {

        /// <summary>
        /// Edit DTO for plus7 trouble bookings, carrying the plus7 terminal booking being confirmed
        /// or deleted.
        /// </summary>
        public EditPlus7TroubleBookingDto() {
        }

    }
}
