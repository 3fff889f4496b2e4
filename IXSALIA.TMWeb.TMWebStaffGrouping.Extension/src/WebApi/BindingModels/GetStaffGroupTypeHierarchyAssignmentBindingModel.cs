namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System.Collections.Generic;

    /// <summary>
    /// A staff group type hierarchy with the staff member's assignment for each of its types.
    /// </summary>
    public class GetStaffGroupTypeHierarchyAssignmentBindingModel
    {
        public GetStaffGroupTypeHierarchyBindingModel StaffGroupTypeHierarchy { get; set; }

        public IList<GetImplicitStaffGroupAssignmentBindingModel> AssignmentPerStaffGroupType { get; set; }
    }
}
