namespace IXSALIA.TMWeb.TMWebCore.WorkingTimeStatus {

    public class WorkingTimeStatusCalculationCore : IXSALIA.TMWeb.TMWebCoreInterfaces.WorkingTimeStatus.IWorkingTimeStatusCalculationCore {

        private static readonly IXSALIA.Library.Utils.Logging.ILogger logger = IXSALIA.Library.Utils.Logging.LoggingFactory.CreateLogger<WorkingTimeStatusCalculationCore>();

        public WorkingTimeStatusCalculationCore() {
        }

        /// <inheritdoc/>
        public IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType CalculateWorkingStatus(IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType oldStatus, IXSALIA.TMWeb.TMWebModel.BookingType bookingType) {
            // Absence bookings always give NotWorking, Come gives Working and Break gives Break,
            // whatever the old status was; only Toggle, Info and Unknown depend on it.
            switch (bookingType) {
                case IXSALIA.TMWeb.TMWebModel.BookingType.Leave:
                case IXSALIA.TMWeb.TMWebModel.BookingType.BusinessErrand:
                case IXSALIA.TMWeb.TMWebModel.BookingType.DoctorVisit:
                case IXSALIA.TMWeb.TMWebModel.BookingType.Illness:
                case IXSALIA.TMWeb.TMWebModel.BookingType.Vacation:
                case IXSALIA.TMWeb.TMWebModel.BookingType.Other:
                    return IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.NotWorking;
                case IXSALIA.TMWeb.TMWebModel.BookingType.Come:
                    return IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.Working;
                case IXSALIA.TMWeb.TMWebModel.BookingType.Break:
                    return IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.Break;
                case IXSALIA.TMWeb.TMWebModel.BookingType.Toggle:
                    // Toggle starts work from None, NotWorking or Break and ends it from Working;
                    // any other old status falls back to None.
                    switch (oldStatus) {
                        case IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.None:
                        case IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.NotWorking:
                            return IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.Working;
                        case IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.Working:
                            return IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.NotWorking;
                        case IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.Break:
                            return IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.Working;
                        default:
                            return IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.None;
                    }
                // Info bookings never change the status.
                case IXSALIA.TMWeb.TMWebModel.BookingType.Info:
                    return oldStatus;
                // Unknown and unlisted booking types keep the old status after logging an error,
                // so one bad booking does not reset the result.
                case IXSALIA.TMWeb.TMWebModel.BookingType.Unknown:
                    logger.Error("The booking type is unknown. Use old working time status.");
                    return oldStatus;
                default:
                    logger.Error("Unknown booking type: " + bookingType.ToString());
                    return oldStatus;
            }
        }

        /// <inheritdoc/>
        public IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType CalculateWorkingStatus(IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType oldStatus, System.Collections.Generic.IEnumerable<IXSALIA.TMWeb.TMWebModel.BookingType> bookingTypes) {
            // Folds the bookings in the order given, so order matters: Come then Toggle gives
            // NotWorking, Toggle then Come gives Working. An empty sequence returns oldStatus.
            IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType status = oldStatus;
            foreach (IXSALIA.TMWeb.TMWebModel.BookingType bookingType in bookingTypes) {
                status = CalculateWorkingStatus(status, bookingType);
            }
            return status;
        }
    }
}
