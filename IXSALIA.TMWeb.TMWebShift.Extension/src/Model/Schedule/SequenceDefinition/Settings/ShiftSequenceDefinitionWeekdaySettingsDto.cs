/*
 * Describes which weekdays a daily shift schedule applies to and how it intersects with calendar
 * days. It copies these values one-to-one into the calculation weekday settings.
 */
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings
{
    public class ShiftSequenceDefinitionWeekdaySettingsDto
    {
        public bool Monday { get; set; }

        public bool Tuesday { get; set; }

        public bool Wednesday { get; set; }

        public bool Thursday { get; set; }

        public bool Friday { get; set; }

        public bool Saturday { get; set; }

        public bool Sunday { get; set; }

        /// <summary>
        /// Holds 0 when the settings entity has no weekday daily schedule id, because the base
        /// settings DTO maps null to 0.
        /// </summary>
        public long DailyShiftScheduleId { get; set; }

        public ShiftCalenderDayIntersectionType IntersectionType { get; set; }

        /// <summary>
        /// Every field is copied unchanged. A field added to this class must also be added here, or
        /// the calculation will not see it.
        /// </summary>
        public CalculationShiftSequenceDefinitionWeekdaySettingsDto ToCalculationDto()
        {
            return new CalculationShiftSequenceDefinitionWeekdaySettingsDto
            {
                Monday = Monday,
                Tuesday = Tuesday,
                Wednesday = Wednesday,
                Thursday = Thursday,
                Friday = Friday,
                Saturday = Saturday,
                Sunday = Sunday,
                DailyShiftScheduleId = DailyShiftScheduleId,
                IntersectionType = IntersectionType
            };
        }
    }
}
