using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement
{
    /// <summary>
    /// The kind of a staff group (e.g. department or team). A staff member belongs to at most one
    /// staff group of each type at a time.
    /// </summary>
    public class StaffGroupType
    {
        [Key]
        public long Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
