/*
 * Combines a staff group type with its hierarchy. The base generic parser creates this subclass
 * and copies id, name and description. The hierarchy entity is then parsed and attached.
 */
using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
    public class StaffGroupTypeWithHierarchyDto : StaffGroupTypeDto
    {
        public StaffGroupTypeWithHierarchyDto()
            : base()
        {
        }

        public StaffGroupTypeHierarchyDto Hierarchy { get; set; }

        public static StaffGroupTypeWithHierarchyDto ParseFromEntities(StaffGroupType staffGroupType, StaffGroupTypeHierarchy staffGroupTypeHierarchy)
        {
            var result = ParseFromEntity<StaffGroupTypeWithHierarchyDto>(staffGroupType);

            // The hierarchy parser reads its argument's members directly, so
            // staffGroupTypeHierarchy must not be null.
            result.Hierarchy = StaffGroupTypeHierarchyDto.ParseFromEntity(staffGroupTypeHierarchy);

            return result;
        }
    }
}
