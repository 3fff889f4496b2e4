/*
 * Closes the generic import result over plus7 trouble bookings and TMWebPlus7TimeBookingDto, and
 * adds no members.
 */
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;

namespace IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7 {
    
    public class Plus7TroubleBookingImportResultDto : TroubleBookingImportResultDto<Plus7TroubleBookingDto, TMWebPlus7TimeBookingDto> {
        public Plus7TroubleBookingImportResultDto(){
        }
    }
}
