using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Week.AssignmentInfo
{
    /// <summary>
    ///     Dto with assignment info
    /// </summary>
    public class WeeklyWorkScheduleAssignmentInfoDto
    {
        /// <summary>
        /// AssignedStaff stays null until it is set. Consumers must handle null, and entries are
        /// not deduplicated.
        /// </summary>
        public WeeklyWorkScheduleAssignmentInfoDto()
        {
        }

        /// <summary>
        /// The Id of the weekly work schedule this info is for.
        /// </summary>
        public long WeeklyWorkScheduleId { get; set; }

        /// <summary>
        /// A collection of assigned staff. Duplicates may be present.
        /// </summary>
        public IEnumerable<WeeklyWorkScheduleAssignmentInfoStaffEntryDto> AssignedStaff { get; set; }
    }
}
