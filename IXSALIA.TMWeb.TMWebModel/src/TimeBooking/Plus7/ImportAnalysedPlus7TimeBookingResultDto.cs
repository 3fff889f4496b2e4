/*
 * Result of importing one analysed plus7 booking. TroubleType is null when there is no analysed
 * booking or the import succeeded. Otherwise it is the analysed trouble type, or UnknownError when
 * that is null.
 */
using IXSALIA.TMWeb.TMWebModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7 {

    public class ImportAnalysedPlus7TimeBookingResultDto {

        public ImportAnalysedPlus7TimeBookingResultDto() {
        }

        public AnalysedPlus7TimeBookingDto AnalysedPlus7TimeBooking { get; set; }

        public bool WasSuccessful { get; set; }

        public TroubleType? TroubleType =>
            this.AnalysedPlus7TimeBooking == null
                ? null // should never occur
                : (WasSuccessful
                    ? (TroubleBooking.TroubleType?) null
                    : AnalysedPlus7TimeBooking.TroubleType ?? TroubleBooking.TroubleType.UnknownError); // should never occur
    }
    
}
