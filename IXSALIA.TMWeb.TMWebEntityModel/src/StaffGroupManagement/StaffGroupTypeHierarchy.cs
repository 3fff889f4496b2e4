using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement
{
    /// <summary>
    /// An ordered chain of staff group types; the items hold the positions.
    /// </summary>
    public class StaffGroupTypeHierarchy
    {
        [Key]
        public long Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public virtual IList<StaffGroupTypeHierarchyItem> Hierarchy { get; set; } = new List<StaffGroupTypeHierarchyItem>();
    }
}
