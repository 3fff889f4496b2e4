namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// A staff group assignment made directly to the staff member.
    /// </summary>
    public class GetExplicitStaffGroupAssignmentBindingModel : GetStaffGroupStaffAssignmentBindingModel
    {
        public new static GetExplicitStaffGroupAssignmentBindingModel Parse(StaffGroupStaffAssignmentDto dto) => Fill(new GetExplicitStaffGroupAssignmentBindingModel(), dto);
    }
}
