/*
 * Copies a staff group assignment into the API shape: the ids, name and number of the group, its
 * type, and the first and last day of its date frame as DateTime values. Parse builds a new
 * instance and Fill, generic over derived models, does the copying.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System;

    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// The assignment of a staff member to a staff group (none for a type without group) for a range of days.
    /// </summary>
    public class GetStaffGroupStaffAssignmentBindingModel
    {
        public long Id { get; set; }

        public long? StaffId { get; set; }

        public long? StaffGroupId { get; set; }

        public string StaffGroupName { get; set; }

        public long? StaffGroupNumber { get; set; }

        public GetStaffGroupTypeBindingModel StaffGroupType { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public static GetStaffGroupStaffAssignmentBindingModel Parse(StaffGroupStaffAssignmentDto dto) => Fill(new GetStaffGroupStaffAssignmentBindingModel(), dto);

        protected static T Fill<T>(T bindingModel, StaffGroupStaffAssignmentDto dto) where T : GetStaffGroupStaffAssignmentBindingModel
        {
            bindingModel.Id = dto.Id;
            // Staff, group and type may each be missing, as for a type without a group; the values
            // taken from them then stay null instead of throwing.
            bindingModel.StaffId = dto.Staff?.Id;
            bindingModel.StaffGroupId = dto.StaffGroup?.Id;
            bindingModel.StaffGroupName = dto.StaffGroup?.Name;
            bindingModel.StaffGroupNumber = dto.StaffGroup?.Number;
            bindingModel.StaffGroupType = dto.StaffGroupType == null ? null : GetStaffGroupTypeBindingModel.Parse(dto.StaffGroupType);
            bindingModel.Start = dto.DateFrame.FirstDate.DateTime;
            bindingModel.End = dto.DateFrame.LastDate.DateTime;
            return bindingModel;
        }
    }
}
