/*
 * Maps a ShiftGroupAssignment row that ties one staff member to a shift schedule from
 * StartOfAssignment onward; ShiftGroupId is nullable, so an assignment can name no group.
 */
using System;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;

namespace IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.Group
{
    [System.ComponentModel.DataAnnotations.Schema.Table("ShiftGroupAssignment")]
    public class ShiftGroupAssignmentEntity
    {
        [System.ComponentModel.DataAnnotations.Key()]
        public long Id { get; set; }
        public virtual Staff Staff { get; set; }
        public Int64 StaffId { get; set; }
        public ShiftScheduleEntity ShiftSchedule { get; set; }
        public Int64 ShiftScheduleId { get; set; }
        public virtual ShiftGroupEntity ShiftGroup { get; set; }
        public Int64? ShiftGroupId { get; set; }
        public DateTime StartOfAssignment { get; set; }
    }
}
