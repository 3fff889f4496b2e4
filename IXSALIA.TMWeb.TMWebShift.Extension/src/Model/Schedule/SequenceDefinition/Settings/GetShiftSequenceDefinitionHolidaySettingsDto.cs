/*
 * Holiday settings as returned to callers, carrying the full holiday region. It converts them into
 * the calculation form, which needs only the region id.
 */
using IXSALIA.TMWeb.TMWebModel.Holiday.Region;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings
{
    public class GetShiftSequenceDefinitionHolidaySettingsDto : BaseShiftSequenceDefinitionHolidaySettingsDto
    {
        public HolidayRegionDto HolidayRegion { get; set; }
        
        /// <summary>
        /// HolidayRegion must be set; if it is null, reading its Id throws a
        /// NullReferenceException.
        /// </summary>
        public CalculationShiftSequenceDefinitionHolidaySettingsDto ToCalculationDto() {
            return new CalculationShiftSequenceDefinitionHolidaySettingsDto {
                DailyShiftScheduleId = DailyShiftScheduleId,
                HolidayRegionId = HolidayRegion.Id,
                IntersectionType = IntersectionType
            };
        }
    }
}
