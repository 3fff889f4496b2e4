/*
 * Closes the generic import result over plus6 trouble bookings and Plus6TimeBookingDto, and adds
 * no members.
 */
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;

namespace IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6 {
    public class Plus6TroubleBookingImportResultDto : TroubleBookingImportResultDto<TroublePlus6BookingDto, Plus6TimeBookingDto> {
        public Plus6TroubleBookingImportResultDto(){
        }      
    }
}
