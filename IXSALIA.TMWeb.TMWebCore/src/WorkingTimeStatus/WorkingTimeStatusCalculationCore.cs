/*
 * Derives a working-time status from bookings by treating each booking type as a transition from
 * the previous status. The single-booking overload holds the transition table. The sequence
 * overload folds bookings through that table in order, so the result depends on the order of the
 * bookings. GetRelevantBookingTypesForWorkingTimeStatus lists the types the table maps to a
 * status. The class keeps no state besides a shared logger.
 */
namespace IXSALIA.TMWeb.TMWebCore.WorkingTimeStatus {

    public class WorkingTimeStatusCalculationCore : IXSALIA.TMWeb.TMWebCoreInterfaces.WorkingTimeStatus.IWorkingTimeStatusCalculationCore {

        /// <summary>
        /// Shared by all instances and used only to log booking types that fall back to the old
        /// status.
        /// </summary>
        private static readonly IXSALIA.Library.Utils.Logging.ILogger logger = IXSALIA.Library.Utils.Logging.LoggingFactory.CreateLogger<WorkingTimeStatusCalculationCore>();

        public WorkingTimeStatusCalculationCore() {
        }

        /// <inheritdoc/>
        public IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType CalculateWorkingStatus(IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType oldStatus, IXSALIA.TMWeb.TMWebModel.BookingType bookingType) {
            // Go and the absence types end working time, Come starts it and Break starts a break,
            // whatever oldStatus is; only CommonWorkBooking, Info and unrecognised types look at
            // oldStatus.
            switch (bookingType) {
                case IXSALIA.TMWeb.TMWebModel.BookingType.Go:
                case IXSALIA.TMWeb.TMWebModel.BookingType.OfficialAbsence:
                case IXSALIA.TMWeb.TMWebModel.BookingType.DoctorVisit:
                case IXSALIA.TMWeb.TMWebModel.BookingType.Illness:
                case IXSALIA.TMWeb.TMWebModel.BookingType.Vacation:
                case IXSALIA.TMWeb.TMWebModel.BookingType.Other:
                    return IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.NoWorkingTime;
                case IXSALIA.TMWeb.TMWebModel.BookingType.Come:
                    return IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.WorkingTime;
                case IXSALIA.TMWeb.TMWebModel.BookingType.Break:
                    return IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.Break;
                case IXSALIA.TMWeb.TMWebModel.BookingType.CommonWorkBooking:
                    // CommonWorkBooking toggles: it starts work from Unknown, NoWorkingTime or
                    // Break and ends it from WorkingTime. Example: from NoWorkingTime, two
                    // CommonWorkBookings give WorkingTime, then NoWorkingTime.
                    switch (oldStatus) {
                        case IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.Unknown:
                        case IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.NoWorkingTime:
                            return IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.WorkingTime;
                        case IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.WorkingTime:
                            return IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.NoWorkingTime;
                        case IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.Break:
                            return IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.WorkingTime;
                        // Any other old status yields Unknown instead of being passed through,
                        // unlike the outer default.
                        default:
                            return IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType.Unknown;
                    }
                // Info bookings are neutral and never change the status.
                case IXSALIA.TMWeb.TMWebModel.BookingType.Info:
                    return oldStatus;
                // Unknown and unlisted booking types are logged as errors but do not throw, so a
                // bad booking in a sequence leaves the status as it was.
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
            // An empty sequence returns oldStatus unchanged. Example: from Unknown, the bookings
            // Come, Break and CommonWorkBooking give WorkingTime, then Break, then WorkingTime.
            IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus.WorkingTimeStatusType status = oldStatus;
            // Bookings are applied in enumeration order, each to the status produced by the
            // previous one; a null bookingTypes throws when it is enumerated.
            foreach (IXSALIA.TMWeb.TMWebModel.BookingType bookingType in bookingTypes) {
                status = CalculateWorkingStatus(status, bookingType);
            }
            return status;
        }

        /// <inheritdoc/>
        public System.Collections.Generic.IEnumerable<IXSALIA.TMWeb.TMWebModel.BookingType> GetRelevantBookingTypesForWorkingTimeStatus() {
            // The booking types that CalculateWorkingStatus maps to a status; Info, Unknown and
            // all others keep the old status.
            return new[] {
                IXSALIA.TMWeb.TMWebModel.BookingType.Go,
                IXSALIA.TMWeb.TMWebModel.BookingType.OfficialAbsence,
                IXSALIA.TMWeb.TMWebModel.BookingType.DoctorVisit,
                IXSALIA.TMWeb.TMWebModel.BookingType.Illness,
                IXSALIA.TMWeb.TMWebModel.BookingType.Vacation,
                IXSALIA.TMWeb.TMWebModel.BookingType.Other,
                IXSALIA.TMWeb.TMWebModel.BookingType.Come,
                IXSALIA.TMWeb.TMWebModel.BookingType.Break,
                IXSALIA.TMWeb.TMWebModel.BookingType.CommonWorkBooking
            };
        }
    }
}
