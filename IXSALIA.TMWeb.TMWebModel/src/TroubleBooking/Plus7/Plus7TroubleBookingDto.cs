using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;

namespace IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7 {
    

    /// <summary>
    /// DTO that represents a plus7 trouble booking from a user perspective if the trouble booking shall be edited.
    /// </summary>
    public class Plus7TroubleBookingDto : TroubleBookingDto<TMWebPlus7TimeBookingDto> {

        public Plus7TroubleBookingDto() {
            // Fixes the trouble booking type so callers need not set it for plus7 bookings.
            TroubleBookingType = TroubleBookingType.Plus7;
        }

    }
}
