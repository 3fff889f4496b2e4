namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;

/// <summary>Describes an approach to punish a violation.</summary>
public enum ViolationPunishmentApproachType
{
  /// <summary>Total time reduction</summary>
  TotalTimeReduction = 1,
  /// <summary>Rounding</summary>
  Rounding = 2,
}
