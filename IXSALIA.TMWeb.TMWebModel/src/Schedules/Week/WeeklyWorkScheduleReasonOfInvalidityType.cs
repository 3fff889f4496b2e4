namespace IXSALIA.TMWeb.TMWebModel.Schedules.Week;

/// <summary>
/// Describes a reason for a weekly work schedule being invalid.
/// </summary>
public enum WeeklyWorkScheduleReasonOfInvalidityType
{
  /// <summary>The weekly work schedule is valid.</summary>
  Valid,
  /// <summary>
  /// Valid is 0 and therefore the default, so an unset value reads as valid. Every other member is
  /// non-zero and names a reason.
  /// </summary>
  NotEveryWeekdayHasAssignedWorkSchedule,
  BookingTimeFrameOfAnyWorkingDayIsNotFittingInValidityTimePeriod,
}
