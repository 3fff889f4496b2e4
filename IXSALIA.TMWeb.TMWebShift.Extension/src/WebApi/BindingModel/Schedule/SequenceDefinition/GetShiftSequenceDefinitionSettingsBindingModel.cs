/*
 * Turns the stored settings of a shift schedule's sequence definitions into a serializable read
 * model. Parse copies the schedule id and wraps the weekday and holiday parts, each in its own
 * binding model. The weekday model is the same class the write side uses, while holidays have a
 * read-only model here.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition
{
    /// <summary>
    /// The weekday and holiday settings of the sequence definitions of a shift schedule.
    /// </summary>
    [DataContract]
    public class GetShiftSequenceDefinitionSettingsBindingModel
    {
        /// <summary>
        /// Missing settings give null.
        /// </summary>
        public static GetShiftSequenceDefinitionSettingsBindingModel Parse(GetShiftSequenceDefinitionSettingsDto dto)
        {
            // A null DTO gives a null model, not an empty one, so ShiftScheduleBindingModel can
            // pass its settings through unchecked.
            if (dto == null)
            {
                return null;
            }

            return new GetShiftSequenceDefinitionSettingsBindingModel
            {
                ShiftScheduleId = dto.ShiftScheduleId,
                Weekdays = dto.Weekdays != null ? new ShiftSequenceDefinitionWeekdaySettingsBindingModel(dto.Weekdays) : null,
                Holidays = dto.Holidays != null ? new GetShiftSequenceDefinitionHolidaySettingsBindingModel(dto.Holidays) : null
            };
        }

        [DataMember(Name = nameof(ShiftScheduleId))]
        public long ShiftScheduleId { get; set; }

        [DataMember(Name = nameof(Weekdays))]
        public ShiftSequenceDefinitionWeekdaySettingsBindingModel Weekdays { get; set; }

        [DataMember(Name = nameof(Holidays))]
        public GetShiftSequenceDefinitionHolidaySettingsBindingModel Holidays { get; set; }
    }
}
