namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings
{
    /// <summary>
    /// Dto to transport the weekday and holiday settings reflecting
    /// the connectivity/dependency between weekday/holiday evaluations and shift calculation
    /// (and in the end shift booking as well).
    /// </summary>
    public class CalculationShiftSequenceDefinitionSettingsDto
    {
        /// <summary>
        /// The ID of the shift schedule these settings belong to.
        /// </summary>
        public long ShiftScheduleId { get; set; }

        /// <summary>
        /// Weekday settings as usable in calculation.
        /// </summary>
        public CalculationShiftSequenceDefinitionWeekdaySettingsDto Weekdays { get; set; }

        /// <summary>
        /// Holiday settings as usable in calculation.
        /// </summary>
        public CalculationShiftSequenceDefinitionHolidaySettingsDto Holidays { get; set; }
    }
}
