/*
 * Extends the staff group type binding model with the hierarchy the type belongs to.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// A staff group type with the hierarchy it belongs to.
    /// </summary>
    public class GetStaffGroupTypeWithHierarchyBindingModel : GetStaffGroupTypeBindingModel
    {
        public GetStaffGroupTypeWithHierarchyBindingModel()
        {
        }

        public GetStaffGroupTypeWithHierarchyBindingModel(StaffGroupTypeWithHierarchyDto dto)
        {
            // Fill takes the dto as a StaffGroupTypeDto and copies id, name and description; a
            // type outside any hierarchy leaves Hierarchy null.
            Fill(this, dto);
            Hierarchy = dto.Hierarchy == null ? null : GetStaffGroupTypeHierarchyBindingModel.Parse(dto.Hierarchy);
        }

        public GetStaffGroupTypeHierarchyBindingModel Hierarchy { get; set; }
    }
}
