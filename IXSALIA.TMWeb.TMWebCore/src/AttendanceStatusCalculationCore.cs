/*
 * Works out a staff member's new attendance status from a booking type and, for one booking type,
 * from the previous status. Most booking types fix the result whatever the old status was. Only
 * CommonWorkBooking looks at the old status, and it switches between Attendant and Absent. Booking
 * types that are not listed log a warning and keep the old status. Old statuses that the inner
 * switch does not list throw instead. The class has no instance state. Its only field is a static
 * logger.
 */
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebCore
{
  public class AttendanceStatusCalculationCore : IAttendanceStatusCalculationCore
  {
    private static readonly ILogger logger = LoggingFactory.CreateLogger<AttendanceStatusCalculationCore>();

    public AttendanceStatusCalculationCore()
    {
    }

    /// <summary>
    /// Examples: old Break with Come gives Attendant, and old Attendant with Go gives Absent. Old
    /// Attendant with CommonWorkBooking gives Absent, and the same booking on old Break gives
    /// Attendant.
    /// </summary>
    public AttendanceStatusType GetAttendanceStatusOfBookingType(AttendanceStatusType oldStatus, BookingType bookingType)
    {
      switch (bookingType)
      {
        case BookingType.Come:
        case BookingType.WalkoutReturn:
        case BookingType.BreakWorkStart:
            return AttendanceStatusType.Attendant;
        case BookingType.Go:
            return AttendanceStatusType.Absent;
        case BookingType.OfficialAbsence:
            return AttendanceStatusType.OfficialAbsent;
        case BookingType.Break:
            return AttendanceStatusType.Break;
        case BookingType.PrivateBreakStart:
            return AttendanceStatusType.PrivateBreak;
        case BookingType.PrivateBreakEnd:
            return AttendanceStatusType.PrivateBreakEnded;
        case BookingType.IrregularBreakStart:
            return AttendanceStatusType.IrregularBreak;
        case BookingType.CommonWorkBooking:
          // An ad hoc booking toggles: a working staff member stops working and any other known
          // status, or no status yet on the day, resumes work.
          switch (oldStatus)
          {
            case AttendanceStatusType.Attendant:
            return AttendanceStatusType.Absent;
            case AttendanceStatusType.Absent:
            case AttendanceStatusType.Unknown:
            case AttendanceStatusType.OfficialAbsent:
            case AttendanceStatusType.Break:
            case AttendanceStatusType.PrivateBreak:
            case AttendanceStatusType.PrivateBreakEnded:
            case AttendanceStatusType.IrregularBreak:
              return AttendanceStatusType.Attendant;
            // A previous AdHocBookingCharCalculated status also counts as not working, so the
            // toggle resumes work.
            case AttendanceStatusType.AdHocBookingCharCalculated:
              return AttendanceStatusType.Attendant;
            // This path throws NotSupportedException, which differs from the outer default that
            // only logs. Any AttendanceStatusType value missing from the cases above stops the
            // calculation for a CommonWorkBooking.
            default:
              throw new System.NotSupportedException(string.Format("old attendance status {0} with booking type {1} is not supported", oldStatus, bookingType));
          }

        case BookingType.AdHocBookingCharCalculated:
          return AttendanceStatusType.AdHocBookingCharCalculated;
        // A booking type not handled above is not treated as an error. The status stays as it was,
        // so the caller's state does not change.
        default:
          logger.Warn(string.Format("The attendance status type could not calculated for booking type {0}", bookingType));
          return oldStatus;
      }
    }
  }
}
