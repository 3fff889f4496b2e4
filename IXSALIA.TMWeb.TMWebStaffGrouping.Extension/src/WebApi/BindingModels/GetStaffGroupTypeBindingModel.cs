/*
 * Maps staff group types to their id, name and description for the API. The single Parse creates
 * an instance and passes it to Fill, and derived models such as the hierarchy variants call Fill
 * on their own instances. The list overload applies the single Parse to each dto and materializes
 * the result with ToList.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System.Collections.Generic;
    using System.Linq;

    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// Binding model of a staff group type.
    /// </summary>
    public class GetStaffGroupTypeBindingModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public static GetStaffGroupTypeBindingModel Parse(StaffGroupTypeDto dto) => Fill(new GetStaffGroupTypeBindingModel(), dto);

        public static IEnumerable<GetStaffGroupTypeBindingModel> Parse(IEnumerable<StaffGroupTypeDto> dtos) => dtos.Select(Parse).ToList();

        protected static T Fill<T>(T bindingModel, StaffGroupTypeDto dto) where T : GetStaffGroupTypeBindingModel
        {
            bindingModel.Id = dto.Id;
            bindingModel.Name = dto.Name;
            bindingModel.Description = dto.Description;
            return bindingModel;
        }
    }
}
