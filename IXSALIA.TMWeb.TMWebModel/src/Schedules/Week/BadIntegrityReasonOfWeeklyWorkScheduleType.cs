namespace IXSALIA.TMWeb.TMWebModel.Schedules.Week;

/// <summary>
/// Describes the reason why a <see cref="T:IXSALIA.TMWeb.TMWebModel.Interfaces.Schedules.Week.IntegrityState">weekly work
/// schedule has a bad integrity</see>.
/// </summary>
public enum BadIntegrityReasonOfWeeklyWorkScheduleType
{
  /// <summary>
  /// Each member names the daily work schedule part whose time periods conflict with the weekly
  /// schedule's validity time period. Values run from 1 to 5 with no 0 member.
  /// </summary>
  CoreTimePeriodsOfDailyWorkScheduleConflictsWithValidityTimePeriod = 1,
  FlexitimePeriodsOfDailyWorkScheduleConflictsWithValidityTimePeriod = 2,
  BookingTimePeriodsOfDailyWorkScheduleConflictsWithValidityTimePeriod = 3,
  FixedBreakDefinitionOfDailyWorkScheduleConflictsWithValidityTimePeriod = 4,
  FlexibleBreakDefinitionOfDailyWorkScheduleConflictsWithValidityTimePeriod = 5,
}
