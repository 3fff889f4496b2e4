using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebEntityModel.Absence
{
    /// <summary>
    /// An absence of every member of a staff group.
    /// </summary>
    [Table("GroupAbsence")]
    public class GroupAbsenceEntity : AbsenceEntity
    {
        public GroupAbsenceEntity()
        {
        }

        /// <summary>
        /// The range's start and end give the first and the last day of the absence.
        /// </summary>
        public GroupAbsenceEntity(AbsenceCause absenceCause, ITimeRange range, StaffGroup staffGroup)
        {
            AbsenceCause = absenceCause;
            AbsenceCauseId = absenceCause.Id;
            FirstDayOfAbsence = range.Start.Date;
            LastDayOfAbsence = range.End.Date;
            StaffGroup = staffGroup;
            StaffGroupId = staffGroup.Id;
        }

        public long StaffGroupId { get; set; }

        public virtual StaffGroup StaffGroup { get; set; }
    }
}
