/*
 * Adds the staff id to the shared absence snapshot and converts the snapshot into a staff absence
 * dto through the base class's generic ToDto.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence.AbsenceCause;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence
{
    /// <summary>
    /// A copy of a staff absence; the copies go with their change entry.
    /// </summary>
    public class StaffAbsenceForChangeHistory : AbsenceForChangeHistory
    {
        public StaffAbsenceForChangeHistory()
        {
        }

        public StaffAbsenceForChangeHistory(StaffAbsenceDto dto)
            : base(dto)
        {
            StaffId = dto.StaffId;
        }

        [ForeignKey(nameof(Id))]
        public virtual ChangeEntryForStaffAbsence ChangeEntry { get; set; }

        public long StaffId { get; set; }

        public StaffAbsenceDto ToDto()
        {
            var dto = ToDto<StaffAbsenceDto>();
            // The base conversion knows nothing of staff, so the id is set afterwards.
            dto.StaffId = StaffId;
            return dto;
        }
    }
}
