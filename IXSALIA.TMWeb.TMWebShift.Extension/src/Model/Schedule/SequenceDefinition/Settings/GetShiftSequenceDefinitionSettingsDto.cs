/*
 * Reads sequence definition settings from an entity for output and converts them into the
 * calculation settings DTO. The entity constructor runs the overridden ImportEntity. That method
 * fills the weekday part through the base, then sets the schedule id and holiday part.
 * ToCalculationDto maps each part that is present and passes null for a disabled one.
 */
using IXSALIA.Library.Utils.Common;

using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.SequenceDefinition;

using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings
{
    public class GetShiftSequenceDefinitionSettingsDto : BaseShiftSequenceDefinitionSettingsDto
    {
        public GetShiftSequenceDefinitionSettingsDto() { }

        public GetShiftSequenceDefinitionSettingsDto(ShiftSequenceDefinitionSettingsEntity settingsEntity) {
            ImportEntity(settingsEntity);
        }
        public long ShiftScheduleId { get; set; }

        public GetShiftSequenceDefinitionHolidaySettingsDto Holidays { get; set; }

        protected override void ImportEntity(ShiftSequenceDefinitionSettingsEntity settingsEntity) {
            CheckUtils.EnsureNotNull(settingsEntity);
            base.ImportEntity(settingsEntity);
            
            ShiftScheduleId = settingsEntity.ShiftScheduleId;

            // Holidays stays null when holiday settings are disabled. When they are enabled, the
            // entity's HolidayRegion is converted to a DTO, and a missing holiday daily schedule
            // id becomes 0.
            Holidays = !settingsEntity.AreHolidaySettingsEnabled ? null : new GetShiftSequenceDefinitionHolidaySettingsDto
            {
                HolidayRegion = settingsEntity.HolidayRegion.ToDto(),
                DailyShiftScheduleId = settingsEntity.HolidayDailyShiftScheduleId ?? 0,
                IntersectionType = settingsEntity.HolidayIntersectionType
            };
        }
        
        /// <summary>
        /// The null-conditional calls keep a disabled weekday or holiday part null in the
        /// calculation DTO instead of throwing.
        /// </summary>
        public CalculationShiftSequenceDefinitionSettingsDto ToCalculationDto()
        {
            return new CalculationShiftSequenceDefinitionSettingsDto
            {
                ShiftScheduleId = ShiftScheduleId,
                Weekdays = Weekdays?.ToCalculationDto(),
                Holidays = Holidays?.ToCalculationDto()
            };
        }
    }
}
