/*
 * Maps staff group type hierarchies to the API shape, keeping the ordered list of type ids.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System.Collections.Generic;
    using System.Linq;

    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// A staff group type hierarchy: its type ids from the highest to the lowest rank.
    /// </summary>
    public class GetStaffGroupTypeHierarchyBindingModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public IList<long> StaffGroupTypeHierarchy { get; set; }

        /// <summary>
        /// A hierarchy without a type list comes out with an empty list, never null, and ToList
        /// builds a new list, so the binding model does not share the dto's collection.
        /// </summary>
        public static GetStaffGroupTypeHierarchyBindingModel Parse(StaffGroupTypeHierarchyDto dto) =>
            new GetStaffGroupTypeHierarchyBindingModel
            {
                Id = dto.Id,
                Name = dto.Name,
                Description = dto.Description,
                StaffGroupTypeHierarchy = dto.StaffGroupTypeHierarchy?.ToList() ?? new List<long>()
            };

        /// <summary>
        /// Each dto goes through the single Parse, in input order.
        /// </summary>
        public static IList<GetStaffGroupTypeHierarchyBindingModel> Parse(IEnumerable<StaffGroupTypeHierarchyDto> dtos) => dtos.Select(Parse).ToList();
    }
}
