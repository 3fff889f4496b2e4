/*
 * Reduces each staff group type to its id and name, dropping the description, keeping input order
 * and collecting the results into a new list.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System.Collections.Generic;
    using System.Linq;

    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// Id and name of a staff group type.
    /// </summary>
    public class GetStaffGroupTypeNameBindingModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public static IList<GetStaffGroupTypeNameBindingModel> Parse(IEnumerable<StaffGroupTypeDto> dtos) =>
            dtos.Select(dto => new GetStaffGroupTypeNameBindingModel { Id = dto.Id, Name = dto.Name }).ToList();
    }
}
