/*
 * Adds the staff group type to the edit model's values so that a group can be created.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System.ComponentModel.DataAnnotations;

    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// Binding model to create a staff group of a type.
    /// </summary>
    public class PostStaffGroupBindingModel : PutStaffGroupBindingModel
    {
        [Required]
        public long StaffGroupTypeId { get; set; }

        /// <summary>
        /// The type id goes into the dto's constructor and the other values are set afterwards; the
        /// leadership and substitute staff ids become LeadershipId and SubstituteId.
        /// </summary>
        public static StaffGroupDto Parse(PostStaffGroupBindingModel bindingModel) =>
            new StaffGroupDto(bindingModel.StaffGroupTypeId)
            {
                Name = bindingModel.Name,
                Number = bindingModel.Number,
                EMail = bindingModel.EMail,
                Comment = bindingModel.Comment,
                LeadershipId = bindingModel.LeadershipStaffId,
                SubstituteId = bindingModel.SubstituteStaffId
            };
    }
}
