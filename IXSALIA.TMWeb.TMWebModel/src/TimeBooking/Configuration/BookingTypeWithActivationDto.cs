/*
 * Pairs a booking type with a flag saying whether that type is activated.
 */
namespace IXSALIA.TMWeb.TMWebModel.TimeBooking.Configuration {
    public class BookingTypeWithActivationDto {

        public BookingTypeWithActivationDto() {
        }

        public BookingType BookingType { get; set; }
        
        public bool IsActivated { get; set; }

    }
}
