using System;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
    /// <summary>
    /// Outcome of one booking creation: on success CreatedTimeBooking is set, otherwise Exception
    /// holds the cause.
    /// </summary>
    public class CreateTimeBookingResultDto {
        
        public CreateTimeBookingResultDto() {
        }

        public bool WasSuccessful { get; set; }

        /// <summary>
        /// Echoes the request so a failed creation can be matched to its input.
        /// </summary>
        public CreateTimeBookingDto CreateDto { get; set; }

        /// <summary>
        /// Exception if creation of a time booking was not successful
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// New created time booking if creation succeeded
        /// </summary>
        public TimeBookingDto CreatedTimeBooking { get; set; }
    }
}
