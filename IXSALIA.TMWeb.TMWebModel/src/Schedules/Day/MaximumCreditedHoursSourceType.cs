namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day;

/// <summary>
/// Names where maximum credited hours come from: global parameters or schedule.
/// </summary>
public enum MaximumCreditedHoursSourceType
{
  CurrentGlobalEvaluationParameters = 1,
  DailyWorkSchedule = 2,
}
