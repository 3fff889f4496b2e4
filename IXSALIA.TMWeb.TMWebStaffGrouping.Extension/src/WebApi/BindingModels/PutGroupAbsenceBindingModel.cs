namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System.ComponentModel.DataAnnotations;

    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// Binding model to edit a group absence; its id must match the route's.
    /// </summary>
    public class PutGroupAbsenceBindingModel : PostGroupAbsenceBindingModel
    {
        [Required]
        public long Id { get; set; }

        public override GroupAbsenceDto ToDto()
        {
            GroupAbsenceDto dto = base.ToDto();
            dto.Id = Id;
            return dto;
        }
    }
}
