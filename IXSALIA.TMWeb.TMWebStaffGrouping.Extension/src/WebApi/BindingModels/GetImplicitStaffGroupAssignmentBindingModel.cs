namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// A staff group the staff member belongs to directly or through a lower ranked group.
    /// </summary>
    public class GetImplicitStaffGroupAssignmentBindingModel : GetStaffGroupStaffAssignmentBindingModel
    {
        public new static GetImplicitStaffGroupAssignmentBindingModel Parse(StaffGroupStaffAssignmentDto dto) => Fill(new GetImplicitStaffGroupAssignmentBindingModel(), dto);
    }
}
