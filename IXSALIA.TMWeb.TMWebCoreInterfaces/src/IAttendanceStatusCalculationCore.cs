/*
 * Declares one synchronous method that returns a new AttendanceStatusType from the previous status
 * and a BookingType.
 */
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
  public interface IAttendanceStatusCalculationCore
  {
    #region GetAttendanceStatusOfBookingType

    AttendanceStatusType GetAttendanceStatusOfBookingType(
      AttendanceStatusType oldStatus,
      BookingType bookingType);

    #endregion
  }
}
