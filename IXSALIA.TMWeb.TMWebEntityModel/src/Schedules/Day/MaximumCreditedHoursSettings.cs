using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day
{
    /// <summary>
    /// The cap on the hours credited for a day; the value is stored as ticks.
    /// </summary>
    [ComplexType]
    public class MaximumCreditedHoursSettings
    {
        public MaximumCreditedHoursSettings()
        {
        }

        /// <summary>
        /// The cap is enabled exactly when a dto is given.
        /// </summary>
        public MaximumCreditedHoursSettings(MaximumCreditedHoursSettingsDto dto)
        {
            IsEnabled = dto != null;

            if (dto == null)
            {
                return;
            }

            SourceType = dto.SourceType;
            Value = dto.Value.Ticks;
            ProcessingType = dto.ProcessingType;
        }

        public bool IsEnabled { get; set; }

        public MaximumCreditedHoursSourceType SourceType { get; set; }

        public long Value { get; set; }

        public MaximumCreditedHoursProcessingType ProcessingType { get; set; }

        /// <summary>
        /// Null when the cap is disabled.
        /// </summary>
        public MaximumCreditedHoursSettingsDto ToDto()
        {
            if (!IsEnabled)
            {
                return null;
            }

            return new MaximumCreditedHoursSettingsDto
            {
                SourceType = SourceType,
                Value = Value.ToTimeSpan(),
                ProcessingType = ProcessingType
            };
        }
    }
}
