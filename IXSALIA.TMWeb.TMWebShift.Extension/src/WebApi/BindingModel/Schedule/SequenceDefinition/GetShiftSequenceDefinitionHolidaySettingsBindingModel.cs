/*
 * Converts the holiday settings of a shift sequence definition for output. It reduces the holiday
 * region to its id and name and casts the intersection type to its web API enum.
 */
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition
{
    /// <summary>
    /// The daily shift schedule that replaces the one of the sequence on holidays of a holiday region.
    /// </summary>
    [DataContract]
    public class GetShiftSequenceDefinitionHolidaySettingsBindingModel
    {
        public GetShiftSequenceDefinitionHolidaySettingsBindingModel() { }

        public GetShiftSequenceDefinitionHolidaySettingsBindingModel(GetShiftSequenceDefinitionHolidaySettingsDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            DailyShiftScheduleId = dto.DailyShiftScheduleId;
            // An enum cast keeps the numeric value without validation, so both enums must use
            // matching numbers. A value not defined in ShiftCalenderDayIntersectionTypeWebApi
            // still passes through as an unnamed number.
            IntersectionType = (ShiftCalenderDayIntersectionTypeWebApi)dto.IntersectionType;
            // Without a holiday region, the id falls back to 0 and the name to null.
            HolidayRegionId = dto.HolidayRegion?.Id ?? 0;
            HolidayRegionName = dto.HolidayRegion?.Name;
        }

        [DataMember(Name = nameof(DailyShiftScheduleId))]
        public long DailyShiftScheduleId { get; set; }

        [DataMember(Name = nameof(IntersectionType))]
        public ShiftCalenderDayIntersectionTypeWebApi IntersectionType { get; set; }

        [DataMember(Name = nameof(HolidayRegionId))]
        public long HolidayRegionId { get; set; }

        [DataMember(Name = nameof(HolidayRegionName))]
        public string HolidayRegionName { get; set; }
    }
}
