/*
 * Turns one stored change-history entry for a group absence into a DTO carrying the change type,
 * the absence before and after the change, and the staff group's type name. Parse is the only way
 * in. ChangeOfGroupAbsenceBindingModel.Parse later reads this DTO and picks old or new values
 * according to ChangeType.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
    using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory;
    using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence;
    using IXSALIA.TMWeb.TMWebModel.ChangeHistory;
    using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor.ChangeHistory;

    using Itenso.TimePeriod;

    public class ChangeHistoryEntryForGroupAbsenceDto : ChangeHistoryEntryDto
    {
        public ChangeHistoryEntryForGroupAbsenceDto()
        {
        }

        public GroupAbsenceChangeType ChangeType { get; set; }

        public GroupAbsenceDto OldGroupAbsence { get; set; }

        public GroupAbsenceDto NewGroupAbsence { get; set; }

        public string StaffGroupTypeName { get; set; }
        
        public static ChangeHistoryEntryForGroupAbsenceDto Parse(
            ChangeEntryForGroupAbsence entity,
            MinimumStaffGroupDto minimumStaffGroup,
            string staffGroupTypeName,
            GroupAbsenceForChangeHistory oldValue,
            GroupAbsenceForChangeHistory newValue)
        {
            var dto = entity.ToDto<ChangeHistoryEntryForGroupAbsenceDto>();
            dto.ChangeType = ChangeTypeConverterForStaffGroups.ConvertToGroupAbsenceChangeType(entity.ChangeType);

            // One group object, holding just the name and number from minimumStaffGroup, is shared
            // by reference between the old and the new absence, so editing one side's StaffGroup
            // also changes the other's.
            var absenceStaffGroup = new StaffGroupDto(0)
            {
                Name = minimumStaffGroup.Name,
                Number = minimumStaffGroup.Number
            };

            // A null old or new value leaves that side of the DTO null.
            if (oldValue != null)
            {
                dto.OldGroupAbsence = oldValue.ToDto<GroupAbsenceDto>();
                dto.OldGroupAbsence.StaffGroup = absenceStaffGroup;
            }

            if (newValue != null)
            {
                dto.NewGroupAbsence = newValue.ToDto<GroupAbsenceDto>();
                dto.NewGroupAbsence.StaffGroup = absenceStaffGroup;
            }
            
            dto.StaffGroupTypeName = staffGroupTypeName;
            return dto;
        }
    }
}
