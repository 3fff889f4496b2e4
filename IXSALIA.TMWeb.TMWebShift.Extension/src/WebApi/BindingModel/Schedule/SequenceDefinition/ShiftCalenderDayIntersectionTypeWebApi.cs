namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition
{
  /// <summary>
  /// How a shift must meet calendar days for a match.
  /// </summary>
  public enum ShiftCalenderDayIntersectionTypeWebApi
  {
    /// <summary>
    /// Mindestens eine Anfang eines Wochentages muss liegen
    /// </summary>
    Start = 1,

    /// <summary>
    /// Mindestens eine Ende eines Wochentages muss liegen
    /// </summary>
    End = 2,

    /// <summary>
    /// Value 3 is the bitwise combination of Start (1) and End (2), either condition sufficing.
    /// </summary>
    StartOrEnd = 3
  }
}
