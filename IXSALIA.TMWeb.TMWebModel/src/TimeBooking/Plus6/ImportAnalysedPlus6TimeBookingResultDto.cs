/*
 * Result of importing one analysed booking. TroubleType is null when there is no analysed booking
 * or the import succeeded. Otherwise it is the analysed booking's trouble type, or UnknownError
 * when that is null.
 */
using IXSALIA.TMWeb.TMWebModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6 {

    public class ImportAnalysedPlus6TimeBookingResultDto {

        public ImportAnalysedPlus6TimeBookingResultDto() {
        }

        public AnalysedPlus6TimeBookingDto AnalysedPlus6TimeBooking { get; set; }

        public bool WasSuccessful { get; set; }

        public TroubleType? TroubleType =>
            this.AnalysedPlus6TimeBooking == null
                ? null // should never occur
                : (WasSuccessful
                    ? (TroubleBooking.TroubleType?) null
                    : AnalysedPlus6TimeBooking.TroubleType ?? TroubleBooking.TroubleType.UnknownError); // should never occur
    }
}
