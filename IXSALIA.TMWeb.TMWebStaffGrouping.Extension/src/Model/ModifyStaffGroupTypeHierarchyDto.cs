/*
 * Request shape for editing a staff group type hierarchy. It holds the hierarchy's id, name and
 * description, plus the types it should contain: existing types named by id and new ones by name,
 * each given a Position.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
    using System.Collections.Generic;
    using System.Linq;

    public class ModifyStaffGroupTypeHierarchyDto
    {
        /// <summary>
        /// Both lists start as empty sequences rather than null, so an instance built without them
        /// can still be enumerated.
        /// </summary>
        public ModifyStaffGroupTypeHierarchyDto()
        {
                this.ExistingStaffGroupTypes = Enumerable.Empty<ExistingStaffGroupTypeInHierarchyDto>();
                this.NewStaffGroupTypes = Enumerable.Empty<NewStaffGroupTypeInHierarchyDto>();
        }

        public long Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public IEnumerable<ExistingStaffGroupTypeInHierarchyDto> ExistingStaffGroupTypes { get; set; }

        public IEnumerable<NewStaffGroupTypeInHierarchyDto> NewStaffGroupTypes { get; set; }
    }

    public class ExistingStaffGroupTypeInHierarchyDto
    {
        public ExistingStaffGroupTypeInHierarchyDto()
        {
        }

        public long Id { get; set; }

        public long Position { get; set; }
    }

    public class NewStaffGroupTypeInHierarchyDto
    {
        public NewStaffGroupTypeInHierarchyDto()
        {
        }

        public string Name { get; set; }

        public long Position { get; set; }
    }
}
