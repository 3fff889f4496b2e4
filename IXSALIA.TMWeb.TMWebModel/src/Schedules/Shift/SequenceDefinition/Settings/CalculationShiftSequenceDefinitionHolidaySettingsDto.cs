namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings
{
    /// <summary>
    /// Specific combination to for holiday entries to be used/respected.
    /// </summary>
    public class CalculationShiftSequenceDefinitionHolidaySettingsDto
    {
        /// <summary>
        /// To which day a holiday regulation should be applied (Id of the daily shift schedule list).
        /// </summary>
        public long DailyShiftScheduleId { get; set; }

        /// <summary>
        /// How a holiday regulation aka the shift is matched to the holiday (also taking partiel matching into account). 
        /// </summary>
        public ShiftCalenderDayIntersectionType IntersectionType { get; set; }

        /// <summary>
        /// Which holiday region should additionally be used to calculate the requested shift.
        /// Assumption: The holiday region has already unioned the holiday regions of all subordinate time groups and is therefore
        /// in the condensed/cummulated form available to be used.
        /// </summary>
        public long HolidayRegionId { get; set; }
    }
}
