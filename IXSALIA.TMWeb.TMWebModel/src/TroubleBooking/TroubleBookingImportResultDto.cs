namespace IXSALIA.TMWeb.TMWebModel.TroubleBooking {
    public abstract class TroubleBookingImportResultDto<TroubleBookingDtoT, ExternalTimeBookingDtoT>
        where TroubleBookingDtoT : TroubleBookingDto<ExternalTimeBookingDtoT>
    {
        protected TroubleBookingImportResultDto() {
        }

        /// <summary>
        /// if import was successful: contains the trouble booking as taken as input
        /// otherwise: contains the partial trouble booking that was imported with the input fields that were importable or empty of no fields were importable at all
        /// </summary>
        public TroubleBookingDtoT TroubleBooking { get; set; }

        /// <summary>
        /// Success is derived only from TroubleType being null; setting any trouble type turns the
        /// result into a failure.
        /// </summary>
        public bool WasImportedSuccessfully => !TroubleType.HasValue;

        /// <summary>
        /// type of the error if something went wrong, null if import of trouble booking was successful
        /// </summary>
        public TroubleType? TroubleType { get; set; }
    }
}
