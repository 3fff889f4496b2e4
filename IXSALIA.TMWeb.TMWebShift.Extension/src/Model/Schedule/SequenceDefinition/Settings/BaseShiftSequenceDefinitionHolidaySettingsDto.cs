/*
 * Holds the daily shift schedule id and calendar-day intersection type shared by the get and set
 * holiday settings DTOs.
 */
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings
{
    public abstract class BaseShiftSequenceDefinitionHolidaySettingsDto
    {
        public long DailyShiftScheduleId { get; set; }

        public ShiftCalenderDayIntersectionType IntersectionType { get; set; }
    }
}
