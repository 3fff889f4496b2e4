namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    /// <summary>
    /// A detailed staff group with the hierarchy of its type.
    /// </summary>
    public class GetDetailedStaffGroupWithHierarchyBindingModel : GetDetailedStaffGroupBindingModel
    {
        public GetStaffGroupTypeHierarchyBindingModel Hierarchy { get; set; }
    }
}
