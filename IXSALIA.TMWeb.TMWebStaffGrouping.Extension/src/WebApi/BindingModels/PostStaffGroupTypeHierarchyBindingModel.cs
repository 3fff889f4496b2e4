/*
 * Receives a new staff group type hierarchy built from existing types and types still to create,
 * each with its position, and converts it into a modify dto. The put model derives from it and
 * adds the id.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// Binding model to create a staff group type hierarchy from existing and new types, each with its position.
    /// </summary>
    public class PostStaffGroupTypeHierarchyBindingModel
    {
        [Required]
        public string Name { get; set; }

        public string Description { get; set; }

        public IList<ExistingStaffGroupTypeInHierarchyDto> ExistingStaffGroupTypes { get; set; } = new List<ExistingStaffGroupTypeInHierarchyDto>();

        public IList<NewStaffGroupTypeInHierarchyDto> NewStaffGroupTypes { get; set; } = new List<NewStaffGroupTypeInHierarchyDto>();

        /// <summary>
        /// Both lists start empty, but a request may set them to null; ToDto then substitutes empty
        /// lists, so the dto never holds null lists.
        /// </summary>
        public ModifyStaffGroupTypeHierarchyDto ToDto() =>
            new ModifyStaffGroupTypeHierarchyDto
            {
                Name = Name,
                Description = Description,
                ExistingStaffGroupTypes = ExistingStaffGroupTypes ?? new List<ExistingStaffGroupTypeInHierarchyDto>(),
                NewStaffGroupTypes = NewStaffGroupTypes ?? new List<NewStaffGroupTypeInHierarchyDto>()
            };
    }
}
