namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// A staff group type inside a hierarchy, with whether its place there can change.
    /// </summary>
    public class GetStaffGroupTypeOfHierarchyBindingModel : GetStaffGroupTypeBindingModel
    {
        public bool AssignmentCanBeDeleted { get; set; }

        public bool AssignmentCanBeChanged { get; set; }

        public new static GetStaffGroupTypeOfHierarchyBindingModel Parse(StaffGroupTypeDto dto) => Fill(new GetStaffGroupTypeOfHierarchyBindingModel(), dto);
    }
}
