namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition;

/// <summary>
/// Describes if a <see cref="F:IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.ShiftCalendarDayModelType.IntermediateShiftCalendarDay"/> intersects
/// the start or end of a shift
/// </summary>
public enum ShiftCalenderDayIntersectionType
{
  /// <summary>
  /// The <see cref="F:IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.ShiftCalendarDayModelType.IntermediateShiftCalendarDay"/> is before the start day of a shift.
  /// </summary>
  Start = 1,
  /// <summary>
  /// The <see cref="F:IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.ShiftCalendarDayModelType.IntermediateShiftCalendarDay"/> is after the end day of a shift.
  /// </summary>
  End = 2,
  /// <summary>
  /// The <see cref="F:IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.ShiftCalendarDayModelType.IntermediateShiftCalendarDay"/> is the start or end day of a shift.
  /// </summary>
  StartOrEnd = 3,
}
