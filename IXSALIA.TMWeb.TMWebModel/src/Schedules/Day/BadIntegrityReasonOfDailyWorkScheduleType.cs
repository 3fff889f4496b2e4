namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day;

/// <summary>
/// Describes the reason why a <see cref="T:IXSALIA.TMWeb.TMWebModel.Interfaces.Schedules.Day.IntegrityState">daily work
/// schedule has a bad integrity</see>.
/// </summary>
public enum BadIntegrityReasonOfDailyWorkScheduleType
{
  /// <summary>
  /// Values start at 1, so 0 names no integrity problem.
  /// </summary>
  FixedBreakIsNotInsideOfBookingTimePeriod = 1,
  FlexibleBreakIsNotInsideOfBookingTimePeriod = 2,
}
