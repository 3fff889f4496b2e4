/*
 * Fills a group absence change history DTO from its change entry and the old and new absence
 * snapshots, converting the change type; a null snapshot leaves that side unset, and each present
 * side gets the staff group parsed from the change entry.
 */
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor.ChangeHistory
{
    public static class ChangeHistoryEntryForGroupAbsenceDtoExtensions
    {
        public static void ImportEntity(this ChangeHistoryEntryForGroupAbsenceDto dto,
            ChangeEntryForGroupAbsence entity, GroupAbsenceForChangeHistory oldValue, GroupAbsenceForChangeHistory newValue)
        {
            dto.ChangeType = entity.ChangeType.ConvertToGroupAbsenceChangeType();
            if (oldValue != null)
            {
                dto.OldGroupAbsence = oldValue.ToDto<GroupAbsenceDto>();

                dto.OldGroupAbsence.StaffGroup = StaffGroupDto.ParseFromEntity(entity.StaffGroup);
            }
            if (newValue != null)
            {
                dto.NewGroupAbsence = newValue.ToDto<GroupAbsenceDto>();
                dto.NewGroupAbsence.StaffGroup = StaffGroupDto.ParseFromEntity(entity.StaffGroup);
            }
        }
    }

}
