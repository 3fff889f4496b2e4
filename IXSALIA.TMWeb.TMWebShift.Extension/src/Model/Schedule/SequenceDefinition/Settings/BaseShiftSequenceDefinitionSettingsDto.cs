/*
 * Provides the weekday part of sequence definition settings and fills it from a settings entity.
 * Derived DTOs override ImportEntity to add their own fields after calling this one.
 */
using IXSALIA.Library.Utils.Common;

using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.SequenceDefinition;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings
{
    public abstract class BaseShiftSequenceDefinitionSettingsDto
    {
        protected BaseShiftSequenceDefinitionSettingsDto() { }

        public ShiftSequenceDefinitionWeekdaySettingsDto Weekdays { get; set; }
        
        protected virtual void ImportEntity(ShiftSequenceDefinitionSettingsEntity settingsEntity)
        {
            CheckUtils.EnsureNotNull(settingsEntity);
            
            // Weekdays stays null when weekday settings are disabled, so readers must null-check
            // it. When they are enabled and the entity has no weekday daily schedule id, the DTO
            // stores 0; for example, null becomes 0.
            Weekdays = !settingsEntity.AreWeekdaySettingsEnabled ? null : new ShiftSequenceDefinitionWeekdaySettingsDto {
                Monday = settingsEntity.Monday,
                Tuesday = settingsEntity.Tuesday,
                Wednesday = settingsEntity.Wednesday,
                Thursday = settingsEntity.Thursday,
                Friday = settingsEntity.Friday,
                Saturday = settingsEntity.Saturday,
                Sunday = settingsEntity.Sunday,
                DailyShiftScheduleId = settingsEntity.WeekdayDailyShiftScheduleId ?? 0,
                IntersectionType = settingsEntity.WeekdayIntersectionType
            };
        }
    }
}
