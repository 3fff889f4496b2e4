/*
 * Declares part of a partial weekday settings class: seven weekday flags, all false by default,
 * plus a daily shift schedule id and a calendar-day intersection type.
 */
#nullable disable

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings
{
    public partial class CalculationShiftSequenceDefinitionWeekdaySettingsDto
    {
        public bool Monday { get; set; } = false;
        public bool Tuesday { get; set; } = false;
        public bool Wednesday { get; set; } = false;
        public bool Thursday { get; set; } = false;
        public bool Friday { get; set; } = false;
        public bool Saturday { get; set; } = false;
        public bool Sunday { get; set; } = false;
        public long DailyShiftScheduleId { get; set; }
        public ShiftCalenderDayIntersectionType IntersectionType { get; set; }
    }
}
