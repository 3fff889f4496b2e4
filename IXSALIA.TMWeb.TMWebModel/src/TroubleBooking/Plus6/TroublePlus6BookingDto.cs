using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;

namespace IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6 {
    /// <summary>
    /// TroublePlus6BookingDto that represents a trouble booking from a user perspective if the trouble booking shall be edited.
    /// </summary>
    public class TroublePlus6BookingDto : TroubleBookingDto<Plus6TimeBookingDto> {
        
        public TroublePlus6BookingDto() {
            // Fixes the trouble booking type so callers need not set it for plus6 bookings.
            TroubleBookingType = TroubleBookingType.Plus6;
        }

    }
}
