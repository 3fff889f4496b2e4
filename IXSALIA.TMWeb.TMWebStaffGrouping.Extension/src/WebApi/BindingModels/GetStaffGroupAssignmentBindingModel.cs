/*
 * Describes one stretch of a staff member's group assignment from a start date on. The group and
 * its type are passed separately, and each may be null independently. For example, Parse(null,
 * null, date) sets only Start, which is how a gap between groups is represented.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System;

    using Itenso.TimePeriod;

    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// A staff group (none for a gap) with its type, assigned from a start date on.
    /// </summary>
    public class GetStaffGroupAssignmentBindingModel
    {
        public long? StaffGroupId { get; set; }

        public string StaffGroupName { get; set; }

        /// <summary>
        /// Nullable like the id, so a gap serializes as null rather than 0.
        /// </summary>
        public long? StaffGroupNumber { get; set; }

        public long? StaffGroupTypeId { get; set; }

        public string StaffGroupTypeName { get; set; }

        /// <summary>
        /// Only the start is stored; the end is not part of this model.
        /// </summary>
        public DateTime Start { get; set; }

        public static GetStaffGroupAssignmentBindingModel Parse(StaffGroupDto staffGroup, StaffGroupTypeDto staffGroupType, Date start) =>
            new GetStaffGroupAssignmentBindingModel
            {
                StaffGroupId = staffGroup?.Id,
                StaffGroupName = staffGroup?.Name,
                StaffGroupNumber = staffGroup?.Number,
                StaffGroupTypeId = staffGroupType?.Id,
                StaffGroupTypeName = staffGroupType?.Name,
                Start = start.DateTime
            };
    }
}
