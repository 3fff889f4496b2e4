namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System.Collections.Generic;

    /// <summary>
    /// The staff groups of a staff member: per hierarchy, and for the types outside every hierarchy.
    /// </summary>
    public class GetStaffGroupAssignmentsContainer
    {
        public IList<GetStaffGroupTypeHierarchyAssignmentBindingModel> Hierarchies { get; set; }

        public IList<GetImplicitStaffGroupAssignmentBindingModel> GroupTypes { get; set; }
    }
}
