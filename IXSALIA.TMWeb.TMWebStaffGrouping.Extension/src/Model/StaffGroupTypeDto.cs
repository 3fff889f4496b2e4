/*
 * Carries the id, name and description of a staff group type. The generic ParseFromEntity creates
 * any subclass that has a parameterless constructor. StaffGroupTypeWithHierarchyDto uses it to
 * reuse the same field copying.
 */
using System.Diagnostics;
using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
    [DebuggerDisplay("Name = {Name}")]
    public class StaffGroupTypeDto
    {
        public StaffGroupTypeDto()
        {
        }

        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public static StaffGroupTypeDto ParseFromEntity(StaffGroupType staffGroupTypeAsEntity)
        {
            return ParseFromEntity<StaffGroupTypeDto>(staffGroupTypeAsEntity);
        }

        /// <summary>
        /// The new() constraint lets the method create the requested subclass; only the three base
        /// fields are set, so any subclass fields stay at their defaults.
        /// </summary>
        public static StaffGroupTypeT ParseFromEntity<StaffGroupTypeT>(StaffGroupType staffGroupTypeAsEntity) where StaffGroupTypeT : StaffGroupTypeDto, new()
        {
            var staffGroupType = new StaffGroupTypeT()
            {
                Description = staffGroupTypeAsEntity.Description,
                Id = staffGroupTypeAsEntity.Id,
                Name = staffGroupTypeAsEntity.Name
            };

            return staffGroupType;
        }

        public override string ToString()
        {
            // A null Name is shown as an empty string.
            return Name ?? "";
        }
    }
}
