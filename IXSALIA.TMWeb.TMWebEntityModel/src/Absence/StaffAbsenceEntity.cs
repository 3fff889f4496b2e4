/*
 * Maps one staff member's absence to and from its dto. The shared absence values go through the
 * base class's ImportFrom and ExportTo, and only the staff id is handled here.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebEntityModel.Absence
{
    /// <summary>
    /// An absence of one staff member.
    /// </summary>
    [Table("StaffAbsence")]
    public class StaffAbsenceEntity : AbsenceEntity
    {
        public StaffAbsenceEntity()
        {
        }

        public StaffAbsenceEntity(StaffAbsenceDto dto)
        {
            // Uses the same import path as ImportDto, so building an entity from a dto and
            // updating an existing one behave alike.
            ImportDto(dto);
        }

        public long StaffId { get; set; }

        public virtual Staff Staff { get; set; }

        public StaffAbsenceDto ToDto()
        {
            var dto = new StaffAbsenceDto { StaffId = StaffId };
            ExportTo(dto);
            return dto;
        }

        public void ImportDto(StaffAbsenceDto dto)
        {
            ImportFrom(dto);
            StaffId = dto.StaffId;
        }
    }
}
