/*
 * Builds a minimal assignment from an id, an optional group and a start date. A null group yields
 * null StaffGroupId and StaffGroupName but keeps Id and Start.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System;

    using Itenso.TimePeriod;

    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// Id, group and start of a staff group assignment.
    /// </summary>
    public class GetMinimalStaffGroupAssignmentBindingModel
    {
        public long Id { get; set; }

        /// <summary>
        /// Nullable so that an assignment without a group can be expressed.
        /// </summary>
        public long? StaffGroupId { get; set; }

        public string StaffGroupName { get; set; }

        public DateTime Start { get; set; }

        public static GetMinimalStaffGroupAssignmentBindingModel Parse(long id, StaffGroupDto staffGroup, Date start) =>
            new GetMinimalStaffGroupAssignmentBindingModel { Id = id, StaffGroupId = staffGroup?.Id, StaffGroupName = staffGroup?.Name, Start = start.DateTime };
    }
}
