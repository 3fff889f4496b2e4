/*
 * Builds the full read model of a shift schedule from its entity. It covers common information,
 * daily work schedules, daily shift schedules, sequence definitions, sequence settings and groups.
 * The entity constructor fills everything in one pass. The calculation and minimal DTOs copy only
 * id, name and number from Common, and the minimal one also copies the description. Both therefore
 * require Common to have been set, which ImportEntity does.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule
{
    public class ShiftScheduleDto
    {
        /// <summary>
        /// The lists are initialized at declaration, and these initializers run before the
        /// constructor body. They are therefore non-null when ImportEntity clears and refills them.
        /// </summary>
        public IList<DailyWorkScheduleOfShiftScheduleDto> DailyWorkSchedules { get; set; } = new List<DailyWorkScheduleOfShiftScheduleDto>();
        public IList<DailyShiftScheduleDto> DailyShiftSchedules { get; set; } = new List<DailyShiftScheduleDto>();
        public IList<ShiftSequenceDefinitionDto> ShiftSequenceDefinitions { get; set; } = new List<ShiftSequenceDefinitionDto>();

        public ShiftScheduleDto() { }

        public ShiftScheduleDto(ShiftScheduleEntity entity) {
            ImportEntity(entity);
        }

        public long Id { get; set; }
        
        public CommonInformationOfShiftScheduleDto Common { get; set; }

        public GetShiftSequenceDefinitionSettingsDto ShiftSequenceDefinitionSettings { get; set; }
        
        public IEnumerable<GetShiftGroupDto> ShiftGroups { get; set; }
        
        void ImportEntity(ShiftScheduleEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            Id = entity.Id;

            Common = new CommonInformationOfShiftScheduleDto(entity);

            // Clearing before AddRange leaves each list holding exactly the entity's items. The
            // entity's DailyWorkSchedules, DailyShiftSchedules and ShiftSequenceDefinitions
            // collections are read without null checks, unlike Groups below.
            DailyWorkSchedules.Clear();
            DailyWorkSchedules.AddRange(entity.DailyWorkSchedules.Select(x => x.ToDto()));

            DailyShiftSchedules.Clear();
            DailyShiftSchedules.AddRange(entity.DailyShiftSchedules.Select(d => new DailyShiftScheduleDto(d)));

            ShiftSequenceDefinitions.Clear();
            ShiftSequenceDefinitions.AddRange(entity.ShiftSequenceDefinitions.Select(s => new ShiftSequenceDefinitionDto(s)));

            // Sequence settings are optional; without a settings entity the property stays null.
            ShiftSequenceDefinitionSettings = entity.ShiftSequenceDefinitionSettings != null
                ? new GetShiftSequenceDefinitionSettingsDto(entity.ShiftSequenceDefinitionSettings)
                : null;

            // Groups are materialized into a list, and a null collection becomes an empty
            // sequence.
            ShiftGroups = entity.Groups?.Select(shiftGroupEntity => new GetShiftGroupDto(shiftGroupEntity)).ToList()
                ?? Enumerable.Empty<GetShiftGroupDto>();
        }
        
        /// <summary>
        /// Only identity and naming reach the calculation DTO; the schedule's lists and settings
        /// are not copied here.
        /// </summary>
        public CalculationShiftScheduleDto ToCalculationDto() {
            CheckUtils.EnsureNotNull(Common);
            
            return new CalculationShiftScheduleDto {
                Id = this.Id,
                Name = Common.Name,
                Number = Common.Number,
            };
        }

        public MinimalShiftScheduleDto ToMinimalDto() {
            CheckUtils.EnsureNotNull(Common);
            
            return new MinimalShiftScheduleDto {
                Id = Id,
                Name = Common.Name,
                Number = Common.Number,
                Description = Common.Description
            };
        }
    }
}
