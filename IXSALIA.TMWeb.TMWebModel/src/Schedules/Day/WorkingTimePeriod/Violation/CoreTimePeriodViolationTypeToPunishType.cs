namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;

/// <summary>
/// Chooses whether core time violations are punished at start, end or both.
/// </summary>
public enum CoreTimePeriodViolationTypeToPunishType
{
  PunishOnlyAtStart = 1,
  PunishOnlyAtEnd = 2,
  PunishAtStartAndEnd = 3,
}
