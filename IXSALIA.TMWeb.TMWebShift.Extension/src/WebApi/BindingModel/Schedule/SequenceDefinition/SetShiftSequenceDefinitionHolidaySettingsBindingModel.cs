/*
 * Holds one holiday setting as received and converts it into the model DTO. That setting names the
 * daily shift schedule used on holidays of a holiday region, plus an intersection type. ToDto
 * copies the two ids and converts the web API enum to the model enum by numeric value.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition
{
    /// <summary>
    /// The daily shift schedule that replaces the one of the sequence on holidays of a holiday region,
    /// to store.
    /// </summary>
    [DataContract]
    public class SetShiftSequenceDefinitionHolidaySettingsBindingModel
    {
        public SetShiftSequenceDefinitionHolidaySettingsDto ToDto()
        {
            return new SetShiftSequenceDefinitionHolidaySettingsDto
            {
                DailyShiftScheduleId = DailyShiftScheduleId,
                IntersectionType = (ShiftCalenderDayIntersectionType)IntersectionType,
                HolidayRegionId = HolidayRegionId
            };
        }

        [DataMember(Name = nameof(DailyShiftScheduleId))]
        public long DailyShiftScheduleId { get; set; }

        [DataMember(Name = nameof(IntersectionType))]
        public ShiftCalenderDayIntersectionTypeWebApi IntersectionType { get; set; }

        /// <summary>
        /// Copied unchanged; no check here that the region exists.
        /// </summary>
        [DataMember(Name = nameof(HolidayRegionId))]
        public long HolidayRegionId { get; set; }
    }
}
