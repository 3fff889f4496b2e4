/*
 * Maps a numbered, named group within a shift schedule that holds staff assignments and may follow
 * a shift sequence definition from a start date. ToCalculationShiftGroupDto passes only scalar
 * fields and foreign-key ids to the calculation DTO. Neither the assignment list nor the sequence
 * definition object is copied.
 */
using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift.SequenceDefinition;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;

namespace IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.Group
{
    [System.ComponentModel.DataAnnotations.Schema.Table("ShiftGroup")]
    public class ShiftGroupEntity
    {
        [System.ComponentModel.DataAnnotations.Key()]
        public long Id { get; set; }
        public virtual ShiftScheduleEntity ShiftSchedule { get; set; }
        public Int64 ShiftScheduleId { get; set; }
        public Int64 Number { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string Name { get; set; }
        /// <summary>
        /// Starts as an empty list, so assignments can be added to a new group without a null
        /// check.
        /// </summary>
        public virtual System.Collections.Generic.IList<ShiftGroupAssignmentEntity> ShiftGroupAssignments { get; set; } =
                new System.Collections.Generic.List<ShiftGroupAssignmentEntity>();
        public ShiftSequenceDefinitionEntity ShiftSequenceDefinition { get; set; }
        public Int64? ShiftSequenceDefinitionId { get; set; }
        public DateTime? SequenceStartDate { get; set; }

        public CalculationShiftGroupDto ToCalculationShiftGroupDto()
        {
            var calculationDto = new CalculationShiftGroupDto
            {
                Id = Id,
                Name = Name,
                Number = Number,
                ShiftScheduleId = ShiftScheduleId,
                SequenceStartDate = SequenceStartDate?.ToItensoDate(),
                ShiftSequenceDefinitionId = ShiftSequenceDefinitionId
            };

            return calculationDto;
        }
    }
}
