namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// Binding model to create a staff group type, optionally assigned to a hierarchy.
    /// </summary>
    public class PostStaffGroupTypeBindingModel : PutStaffGroupTypeBindingModel
    {
        public long? StaffGroupTypeHierarchyId { get; set; }

        public static StaffGroupTypeDto Parse(PostStaffGroupTypeBindingModel bindingModel) =>
            new StaffGroupTypeDto { Name = bindingModel.Name, Description = bindingModel.Description };
    }
}
