using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;

namespace IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6 {
    /// <summary>
    /// DTO that represents a trouble booking from a user perspective if the trouble booking shall be edited.
    /// </summary>
    public class EditPlus6TroubleBookingDto : EditTroubleBookingDto<Plus6TimeBookingDto> {

        /// <summary>
        /// Edit DTO for plus6 trouble bookings, carrying the plus6 terminal booking being confirmed
        /// or deleted.
        /// </summary>
        public EditPlus6TroubleBookingDto() {
        }

    }
}
