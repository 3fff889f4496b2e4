/*
 * Settings for a set request: the inherited weekday settings plus holiday settings that reference
 * their region by id.
 */
namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings
{
    public class SetShiftSequenceDefinitionSettingsDto : BaseShiftSequenceDefinitionSettingsDto
    {
        public SetShiftSequenceDefinitionHolidaySettingsDto Holidays { get; set; }
    }
}
