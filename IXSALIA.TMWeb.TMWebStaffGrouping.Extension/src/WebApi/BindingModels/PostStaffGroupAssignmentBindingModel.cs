namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    using Itenso.TimePeriod;

    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// Assignment to a staff group from a start date on; group id 0 stands for no group.
    /// </summary>
    public class PostStaffGroupAssignmentBindingModel
    {
        public long StaffGroupId { get; set; }

        [Required]
        public DateTime Start { get; set; }

        /// <summary>
        /// Each assignment lasts until the day before the next one starts; the last one has no end.
        /// </summary>
        public static IList<StaffGroupAssignmentDto> ParseAsDto(IList<PostStaffGroupAssignmentBindingModel> bindingModels)
        {
            List<PostStaffGroupAssignmentBindingModel> ordered = (bindingModels ?? new List<PostStaffGroupAssignmentBindingModel>()).OrderBy(model => model.Start).ToList();

            return ordered.Select((model, index) => new StaffGroupAssignmentDto(
                                                        new Date(model.Start),
                                                        new Date(index + 1 < ordered.Count ? ordered[index + 1].Start.Date.AddDays(-1) : DateTime.MaxValue.Date))
                                                    {
                                                        StaffGroupId = model.StaffGroupId
                                                    })
                          .ToList();
        }
    }
}
