namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
    using System.Collections.Generic;
    using System.Linq;

    using Itenso.TimePeriod;

    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;

    /// <summary>
    /// The staff groups one staff member belongs to, per day.
    /// </summary>
    public class AssignedGroupsPerStaff : Dictionary<Date, IList<StaffGroupDto>>
    {
        public AssignedGroupsPerStaff()
        {
        }

        /// <summary>
        /// Starts with an empty list for every day of <paramref name="workingDays"/>.
        /// </summary>
        public AssignedGroupsPerStaff(IDateFrame workingDays)
        {
            foreach (Date date in workingDays)
            {
                this[date] = new List<StaffGroupDto>();
            }
        }

        public long StaffId { get; set; }

        /// <summary>
        /// Adds the groups to the day, each group once.
        /// </summary>
        public void AddAssignedStaffsGroupToDay(Date date, IEnumerable<StaffGroupDto> staffGroups)
        {
            if (!TryGetValue(date, out IList<StaffGroupDto> groupsOfDay))
            {
                groupsOfDay = new List<StaffGroupDto>();
                this[date] = groupsOfDay;
            }

            foreach (StaffGroupDto staffGroup in staffGroups.Where(staffGroup => groupsOfDay.All(group => group.Id != staffGroup.Id)).ToList())
            {
                groupsOfDay.Add(staffGroup);
            }
        }

        /// <summary>
        /// Merges the per-day groups of <paramref name="other"/> into this one.
        /// </summary>
        public void AddAssignedGroupsPerStaff(AssignedGroupsPerStaff other)
        {
            foreach (KeyValuePair<Date, IList<StaffGroupDto>> groupsOfDay in other)
            {
                AddAssignedStaffsGroupToDay(groupsOfDay.Key, groupsOfDay.Value);
            }
        }

        /// <summary>
        /// The groups of the day; empty when there are none.
        /// </summary>
        public IList<StaffGroupDto> GetAssignedStaffGroups(Date date) =>
            TryGetValue(date, out IList<StaffGroupDto> groupsOfDay) ? groupsOfDay : new List<StaffGroupDto>();
    }
}
