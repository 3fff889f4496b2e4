/*
 * Serves both directions for the weekday setting. The DTO constructor fills it for reads, and
 * ToDto turns a request back into a DTO for writes. The get-settings model and the set-settings
 * model both use this class. The seven flags mark the days on which DailyShiftScheduleId replaces
 * the daily schedule of the sequence, and IntersectionType crosses between the web API enum and
 * the model enum by numeric cast in both directions.
 */
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition
{
    /// <summary>
    /// The weekdays on which another daily shift schedule replaces the one of the sequence.
    /// </summary>
    [DataContract]
    public class ShiftSequenceDefinitionWeekdaySettingsBindingModel
    {
        /// <summary>
        /// Leaves every day false, the id 0 and IntersectionType at the enum value 0.
        /// </summary>
        public ShiftSequenceDefinitionWeekdaySettingsBindingModel() { }

        public ShiftSequenceDefinitionWeekdaySettingsBindingModel(ShiftSequenceDefinitionWeekdaySettingsDto dto)
        {
            // The DTO is checked with CheckUtils before any member is read;
            // GetShiftSequenceDefinitionSettingsBindingModel.Parse only calls this constructor
            // when Weekdays is non-null.
            CheckUtils.EnsureNotNull(dto);

            Monday = dto.Monday;
            Tuesday = dto.Tuesday;
            Wednesday = dto.Wednesday;
            Thursday = dto.Thursday;
            Friday = dto.Friday;
            Saturday = dto.Saturday;
            Sunday = dto.Sunday;
            DailyShiftScheduleId = dto.DailyShiftScheduleId;
            // Cast by underlying number; the reverse cast in ToDto must stay consistent with it,
            // or a read followed by a write would change the stored type.
            IntersectionType = (ShiftCalenderDayIntersectionTypeWebApi)dto.IntersectionType;
        }

        /// <summary>
        /// Copies every member back one to one, so a model read from a DTO and then posted
        /// unchanged yields the same values.
        /// </summary>
        public ShiftSequenceDefinitionWeekdaySettingsDto ToDto()
        {
            return new ShiftSequenceDefinitionWeekdaySettingsDto
            {
                Monday = Monday,
                Tuesday = Tuesday,
                Wednesday = Wednesday,
                Thursday = Thursday,
                Friday = Friday,
                Saturday = Saturday,
                Sunday = Sunday,
                DailyShiftScheduleId = DailyShiftScheduleId,
                IntersectionType = (ShiftCalenderDayIntersectionType)IntersectionType
            };
        }

        /// <summary>
        /// When true, Monday uses DailyShiftScheduleId instead of the sequence's schedule; the
        /// other six flags work the same way for their days.
        /// </summary>
        [DataMember(Name = nameof(Monday))]
        public bool Monday { get; set; }

        [DataMember(Name = nameof(Tuesday))]
        public bool Tuesday { get; set; }

        [DataMember(Name = nameof(Wednesday))]
        public bool Wednesday { get; set; }

        [DataMember(Name = nameof(Thursday))]
        public bool Thursday { get; set; }

        [DataMember(Name = nameof(Friday))]
        public bool Friday { get; set; }

        [DataMember(Name = nameof(Saturday))]
        public bool Saturday { get; set; }

        [DataMember(Name = nameof(Sunday))]
        public bool Sunday { get; set; }

        /// <summary>
        /// One id serves all selected days; different replacements on different weekdays cannot be
        /// expressed in one instance.
        /// </summary>
        [DataMember(Name = nameof(DailyShiftScheduleId))]
        public long DailyShiftScheduleId { get; set; }

        [DataMember(Name = nameof(IntersectionType))]
        public ShiftCalenderDayIntersectionTypeWebApi IntersectionType { get; set; }
    }
}
