/*
 * Turns a staff absence change entry into its dto. The caller passes in the old and new absence
 * snapshots, and the entry's staff member is converted once and set on both snapshot dtos.
 */
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence;

namespace IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence.AbsenceCause
{
    /// <summary>
    /// A created, edited or deleted absence of a staff member. The copies of the absence refer to
    /// this entry (see StaffAbsenceForChangeHistory).
    /// </summary>
    public class ChangeEntryForStaffAbsence : ChangeEntry
    {
        public long StaffId { get; set; }

        public virtual Staff Staff { get; set; }

        public ChangeHistoryEntryForStaffAbsenceDto ToDto(StaffAbsenceForChangeHistory oldValue, StaffAbsenceForChangeHistory newValue)
        {
            var dto = ToDto<ChangeHistoryEntryForStaffAbsenceDto>();
            // Throws for a stored change type that is not a staff absence type.
            dto.ChangeType = ChangeTypeConverter.ConvertToStaffAbsenceChangeType(ChangeType);

            // Staff is read here, so it has to be loaded; if it is null, no staff is set here on
            // the snapshot dtos.
            var staff = Staff?.ToDto();
            dto.OldStaffAbsence = oldValue?.ToDto();
            if (dto.OldStaffAbsence != null && staff != null)
            {
                dto.OldStaffAbsence.Staff = staff;
            }

            dto.NewStaffAbsence = newValue?.ToDto();
            if (dto.NewStaffAbsence != null && staff != null)
            {
                dto.NewStaffAbsence.Staff = staff;
            }

            return dto;
        }
    }
}
