/*
 * Holiday settings as sent in a set request, naming the holiday region by id only.
 */
namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings
{
    public class SetShiftSequenceDefinitionHolidaySettingsDto : BaseShiftSequenceDefinitionHolidaySettingsDto
    {
        public long HolidayRegionId { get; set; }
    }
}
