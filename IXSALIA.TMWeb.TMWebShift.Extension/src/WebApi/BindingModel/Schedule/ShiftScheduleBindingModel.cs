/*
 * Assembles the full read model of a shift schedule from its DTO. It nests the common information,
 * daily work schedules, daily shift schedules, sequence definitions, sequence settings and groups.
 * Each collection is materialized with ToList, so the nested models are built once in the
 * constructor rather than again on every enumeration during serialization. The null rules differ
 * by member: Common and the settings may be null, ShiftGroups falls back to an empty list, and the
 * other three collections must be present.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// A shift schedule with its daily work schedules, daily shift schedules, sequence definitions,
    /// settings and groups.
    /// </summary>
    [DataContract]
    public class ShiftScheduleBindingModel
    {
        public ShiftScheduleBindingModel() { }

        /// <summary>
        /// Requires non-null DailyWorkSchedules, DailyShiftSchedules and ShiftSequenceDefinitions
        /// on the DTO, because Select is called on them directly and would throw
        /// ArgumentNullException on null.
        /// </summary>
        public ShiftScheduleBindingModel(ShiftScheduleDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            // Null Common stays null instead of becoming an empty object.
            Common = dto.Common != null ? new GetCommonInformationOfShiftScheduleBindingModel(dto.Common) : null;
            DailyWorkSchedules = dto.DailyWorkSchedules.Select(x => new GetDailyWorkScheduleOfShiftScheduleBindingModel(x)).ToList();
            DailyShiftSchedules = dto.DailyShiftSchedules.Select(x => new GetDailyShiftScheduleBindingModel(x)).ToList();
            ShiftSequenceDefinitions = dto.ShiftSequenceDefinitions.Select(x => new GetShiftSequenceDefinitionBindingModel(x)).ToList();
            // Parse handles null itself and returns null, so no check is needed here.
            ShiftSequenceDefinitionSettings = GetShiftSequenceDefinitionSettingsBindingModel.Parse(dto.ShiftSequenceDefinitionSettings);
            // Unlike the three collections above, a null group list is allowed and serializes as
            // an empty array.
            ShiftGroups = (dto.ShiftGroups ?? Enumerable.Empty<GetShiftGroupDto>()).Select(x => new GetShiftGroupBindingModel(x)).ToList();
        }

        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(Common))]
        public GetCommonInformationOfShiftScheduleBindingModel Common { get; set; }

        [DataMember(Name = nameof(DailyWorkSchedules))]
        public IEnumerable<GetDailyWorkScheduleOfShiftScheduleBindingModel> DailyWorkSchedules { get; set; }

        [DataMember(Name = nameof(DailyShiftSchedules))]
        public IEnumerable<GetDailyShiftScheduleBindingModel> DailyShiftSchedules { get; set; }

        [DataMember(Name = nameof(ShiftSequenceDefinitions))]
        public IEnumerable<GetShiftSequenceDefinitionBindingModel> ShiftSequenceDefinitions { get; set; }

        [DataMember(Name = nameof(ShiftSequenceDefinitionSettings))]
        public GetShiftSequenceDefinitionSettingsBindingModel ShiftSequenceDefinitionSettings { get; set; }

        [DataMember(Name = nameof(ShiftGroups))]
        public IEnumerable<GetShiftGroupBindingModel> ShiftGroups { get; set; }
    }
}
