namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// Binding model to edit a staff group type hierarchy; the id comes from the route.
    /// </summary>
    public class PutStaffGroupTypeHierarchyBindingModel : PostStaffGroupTypeHierarchyBindingModel
    {
        public ModifyStaffGroupTypeHierarchyDto ToDto(long id)
        {
            ModifyStaffGroupTypeHierarchyDto dto = ToDto();
            dto.Id = id;
            return dto;
        }
    }
}
