/*
 * Maps a shift schedule that owns daily work schedules, daily shift schedules, groups, staff
 * assignments, sequence definitions, one settings row and linked contracts. Groups and
 * ShiftGroupAssignments start as empty lists. The other collections stay null until they are
 * assigned or loaded. Two projection methods copy only scalar fields into DTOs, and Clone builds
 * an unsaved entity from its arguments.
 */
using System;
using IXSALIA.TMWeb.TMWebEntityModel.Contract;
using IXSALIA.TMWeb.TMWebEntityModel.Holiday;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift.SequenceDefinition;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.Group;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.SequenceDefinition;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings;

namespace IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule
{
    [System.ComponentModel.DataAnnotations.Schema.Table("ShiftSchedule")]
    public class ShiftScheduleEntity
    {
        [System.ComponentModel.DataAnnotations.Key()]
        public long Id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50, MinimumLength = 0)]
        public string Name { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(250, MinimumLength = 0)]
        public string Description { get; set; }
        /// <summary>
        /// Number must be non-negative, and the unique index keeps it distinct across all shift
        /// schedules.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required()]
        [System.ComponentModel.DataAnnotations.Range(0, Int64.MaxValue)]
        [System.ComponentModel.DataAnnotations.Schema.Index(IsUnique = true)]
        public long Number { get; set; }
        public virtual System.Collections.Generic.IList<Group.ShiftGroupEntity> Groups { get; set; } =
                new System.Collections.Generic.List<Group.ShiftGroupEntity>();
        public virtual System.Collections.Generic.IList<Contract.Contract> Contracts { get; set; }
        public virtual System.Collections.Generic.IList<DailyWorkScheduleOfShiftScheduleEntity> DailyWorkSchedules
        {
            get;
            set;
        }
        public virtual System.Collections.Generic.IList<DailyShiftScheduleEntity> DailyShiftSchedules { get; set; }
        public virtual System.Collections.Generic.IList<ShiftGroupAssignmentEntity> ShiftGroupAssignments { get; set; } =
                new System.Collections.Generic.List<ShiftGroupAssignmentEntity>();
        public virtual System.Collections.Generic.IList<ShiftSequenceDefinitionEntity> ShiftSequenceDefinitions { get; set; }
        public virtual ShiftSequenceDefinitionSettingsEntity ShiftSequenceDefinitionSettings { get; set; }

        public CalculationShiftScheduleDto ToCalculationShiftScheduleDto()
        {
            // Description is not included here; ToMinimalDto below adds it.
            return new CalculationShiftScheduleDto
            {
                Id = Id,
                Number = Number,
                Name = Name
            };
        }

        public MinimalShiftScheduleDto ToMinimalDto()
        {
            return new MinimalShiftScheduleDto
            {
                Description = Description,
                Id = Id,
                Name = Name,
                Number = Number,
            };
        }

        /// <summary>
        /// Reads nothing from the current instance. The new entity gets only the given number, name
        /// and description, Id 0, empty Groups and ShiftGroupAssignments, and null for the other
        /// collections and the settings. The given number must not be used by another schedule, or
        /// the unique index on Number rejects the row.
        /// </summary>
        public ShiftScheduleEntity Clone(long number, string name, string description)
        {
            return new ShiftScheduleEntity
            {
                Name = name,
                Number = number,
                Description = description,
            };
        }
    }
}
