/*
 * Converts a stored staff-group-type hierarchy into an ordered chain of type ids and identifies
 * each hierarchy by its Id alone.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
    public class StaffGroupTypeHierarchyDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public LinkedList<long> StaffGroupTypeHierarchy { get; set; }

        public static StaffGroupTypeHierarchyDto ParseFromEntity(StaffGroupTypeHierarchy staffGroupTypeHierarchy)
        {
            // Items are sorted by Position before their type ids are taken; for example, positions
            // 2, 1, 3 with type ids 20, 10, 30 give the chain 10, 20, 30.
            var hierarchy = staffGroupTypeHierarchy.Hierarchy?.OrderBy(hierarchyItem => hierarchyItem.Position)
                .Select(hierarchyItem => hierarchyItem.StaffGroupTypeId).ToList();

            // A null Hierarchy becomes an empty list, so StaffGroupTypeHierarchy is never null
            // after parsing.
            var list = new LinkedList<long>(hierarchy ?? Enumerable.Empty<long>());

            var result = new StaffGroupTypeHierarchyDto()
            {
                Description = staffGroupTypeHierarchy.Description,
                Name = staffGroupTypeHierarchy.Name,
                Id = staffGroupTypeHierarchy.Id,
                StaffGroupTypeHierarchy = list
            };

            return result;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            var other = obj as StaffGroupTypeHierarchyDto;

            return !ReferenceEquals(null, other) && (this.Id == other.Id);
        }

        public override int GetHashCode()
        {
            // Folds the 64-bit Id into 32 bits by XOR of its low and high halves; equal Ids hash
            // equally, matching Equals.
            return (int)this.Id ^ (int)(this.Id >> 32);
        }
    }
}
