using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition
{
    /// <summary>
    /// The weekday and holiday settings of the sequence definitions of a shift schedule to store; a
    /// missing part is switched off.
    /// </summary>
    [DataContract]
    public class SetShiftSequenceDefinitionSettingsBindingModel
    {
        public SetShiftSequenceDefinitionSettingsDto ToDto()
        {
            return new SetShiftSequenceDefinitionSettingsDto
            {
                Weekdays = Weekdays?.ToDto(),
                Holidays = Holidays?.ToDto()
            };
        }

        [DataMember(Name = nameof(Weekdays))]
        public ShiftSequenceDefinitionWeekdaySettingsBindingModel Weekdays { get; set; }

        [DataMember(Name = nameof(Holidays))]
        public SetShiftSequenceDefinitionHolidaySettingsBindingModel Holidays { get; set; }
    }
}
