/*
 * Places one staff group type at a position in a hierarchy; since the type's id is the key, each
 * type appears in at most one item.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement
{
    public class StaffGroupTypeHierarchyItem
    {
        public StaffGroupTypeHierarchyItem()
        {
        }

        public virtual StaffGroupType StaffGroupType { get; set; }
        [System.ComponentModel.DataAnnotations.Key()]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("StaffGroupType")]
        public long StaffGroupTypeId { get; set; }
        public virtual StaffGroupTypeHierarchy Hierarchy { get; set; }
        /// <summary>
        /// Together with Position this forms a unique index, so no two items in one hierarchy share
        /// a position.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Index("IX_HierarchyPosition", 1, IsUnique = true)]
        public long HierarchyId { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Index("IX_HierarchyPosition", 2, IsUnique = true)]
        public int Position { get; set; }
    }
}
