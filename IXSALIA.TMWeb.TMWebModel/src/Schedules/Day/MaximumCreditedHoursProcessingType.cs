namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day;

/// <summary>
/// Chooses whether maximum credited hours are only shown or also calculated.
/// </summary>
public enum MaximumCreditedHoursProcessingType
{
  OnlyInformative = 1,
  ConsiderInCalculation = 2,
}
