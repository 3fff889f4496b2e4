namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;

/// <summary>
/// Names two ways total time can be reduced: maximal or static.
/// </summary>
public enum TotalTimeReductionType
{
  MaximalReduction = 1,
  StaticReduction = 2,
}
